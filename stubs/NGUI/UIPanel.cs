// Stand-in for NGUI's UIPanel: holds the alpha, depth, sorting order and clip offset the code
// sets and reads. Nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] int mSortingOrder;
	[SerializeField] Vector2 mClipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

	// Asks NGUI to rebuild the panel's draw calls; there are none.
	public void SetDirty() { }
}
