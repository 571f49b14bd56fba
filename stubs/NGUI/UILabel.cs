// Stand-in for NGUI's UILabel: a widget holding its text and its font (a bitmap UIFont or a
// dynamic Unity Font). Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] Font mTrueTypeFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Setting a bitmap font drops the dynamic font, as NGUI does.
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; if (value != null) mTrueTypeFont = null; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } }
}
