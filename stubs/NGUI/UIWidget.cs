// Stand-in for NGUI's UIWidget: the base of the drawn widgets (UILabel, UISprite, UITexture,
// UI2DSprite). Nothing is drawn; it holds the color, alpha, depth, size and pivot the code sets and reads.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Center, Bottom }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	// Sizes the widget to its art; the art is not here, so a blank sprite keeps its size.
	public virtual void MakePixelPerfect() { }

	// Asks NGUI to rebuild the geometry; there is none.
	public void SetDirty() { }
}
