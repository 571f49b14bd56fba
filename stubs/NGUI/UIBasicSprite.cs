// Stand-in for NGUI's UIBasicSprite: the base of UISprite, UITexture and UI2DSprite, holding
// the flip and the fill amount.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally }

	[SerializeField] Flip mFlip = Flip.Nothing;
	[SerializeField] float mFillAmount = 1f;

	public Flip flip { get { return mFlip; } set { mFlip = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
