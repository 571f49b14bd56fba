/*
 * Draws short strings as rows of atlas sprites, one pooled UISprite per character. Awake builds
 * seven hidden sprites and a character-to-sprite-name map for the chosen font type. Setting
 * strText reformats the value, sizes and shows one sprite per character, hides the rest, and
 * positions them by eAlign. The map and the pool are built only once, so eFontType and cAtlas must
 * be set before Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class BM_cUILabel : MonoBehaviour {

	public enum _eNumFontType { _eMOVE, _eSCORE, eNORMALNUM, eCONTNUM}
	public enum _eAlignMode { _eCENTER, eLEFT, eRIGHT}

	//Number FONT
	public bool bTextTypeD2;

	public _eNumFontType eFontType;
	public _eAlignMode eAlign;
	public int iFontSize;

	public string _strText;
	/// <summary>
	/// The setter stores the text and lets UpdateLabel rewrite it by ref, so the getter returns the
	/// formatted string rather than the raw value: with bTextTypeD2 set, assigning "5" first
	/// becomes "05".
	/// </summary>
	public string strText
	{
		set
		{
			_strText = value;
			UpdateLabel(ref _strText);
		}
		get
		{
			return _strText;
		}

	}

	/// <summary>
	/// Pool of seven sprites; index i shows character i of the current text.
	/// </summary>
	public UISprite[] sprFont;

	public UIAtlas cAtlas;
	/// <summary>
	/// Maps each displayable character (digits and . : , * ~ % + / -) to a sprite name in cAtlas.
	/// </summary>
	private Dictionary<string, string> dictString;

	void Awake() {
		CreateFontItem();
	}

	void CreateFontItem() {
		// Seven is the most characters UpdateLabel will draw; each sprite starts hidden with zero
		// size at depth 500 under this transform.
		sprFont = new UISprite[7];
		for (int i=0; i<sprFont.Length; i++) {
			GameObject go = new GameObject();
			go.name = i.ToString();
			sprFont[i] = go.AddComponent<UISprite>();
			sprFont[i].atlas = cAtlas;
			sprFont[i].width = 0;
			sprFont[i].height = 0;
			sprFont[i].depth = 500;

			sprFont[i].gameObject.SetActive(false);

			go.transform.parent = this.transform;
			go.transform.localPosition = Vector3.zero;
		}

		// Builds the character map for the eFontType set on the component at this moment.
		DefFontStyle(eFontType);
	}

	/// <summary>
	/// Every font type maps the same 19 keys to the names StrbString returns for the type's prefix
	/// and a two-digit index from 00 to 18; only the prefix differs. A font type without its own
	/// case leaves the map empty, and every character lookup then throws.
	/// </summary>
	void DefFontStyle(_eNumFontType eFontType)
	{
		string typeStr = string.Empty;
		dictString = new Dictionary<string, string>();

		switch (eFontType)
		{
			case _eNumFontType._eMOVE:
				typeStr = "NUM__Move_";
				dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "00"));
				dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "01"));
				dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "02"));
				dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "03"));
				dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "04"));
				dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "05"));
				dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "06"));
				dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "07"));
				dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "08"));
				dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "09"));
				dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "10"));
				dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "11"));
				dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "12"));
				dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "13"));
				dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "14"));
				dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "15"));
				dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "16"));
				dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "17"));
				dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "18"));
				break;
			case _eNumFontType._eSCORE:
				typeStr = "NUM__Score_0";
				dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "00"));
				dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "01"));
				dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "02"));
				dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "03"));
				dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "04"));
				dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "05"));
				dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "06"));
				dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "07"));
				dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "08"));
				dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "09"));
				dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "10"));
				dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "11"));
				dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "12"));
				dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "13"));
				dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "14"));
				dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "15"));
				dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "16"));
				dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "17"));
				dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "18"));
				break;
			case _eNumFontType.eNORMALNUM:
				typeStr = "UI_SCORE_";
				dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "00"));
				dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "01"));
				dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "02"));
				dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "03"));
				dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "04"));
				dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "05"));
				dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "06"));
				dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "07"));
				dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "08"));
				dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "09"));
				dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "10"));
				dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "11"));
				dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "12"));
				dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "13"));
				dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "14"));
				dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "15"));
				dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "16"));
				dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "17"));
				dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "18"));

				break;
			case _eNumFontType.eCONTNUM:
				typeStr = "NUM_HSCORE_";
				dictString.Add("0", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "00"));
				dictString.Add("1", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "01"));
				dictString.Add("2", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "02"));
				dictString.Add("3", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "03"));
				dictString.Add("4", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "04"));
				dictString.Add("5", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "05"));
				dictString.Add("6", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "06"));
				dictString.Add("7", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "07"));
				dictString.Add("8", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "08"));
				dictString.Add("9", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "09"));
				dictString.Add(".", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "10"));
				dictString.Add(":", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "11"));
				dictString.Add(",", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "12"));
				dictString.Add("*", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "13"));
				dictString.Add("~", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "14"));
				dictString.Add("%", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "15"));
				dictString.Add("+", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "16"));
				dictString.Add("/", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "17"));
				dictString.Add("-", MonoSingleton<BM_cAppController>.Instance.StrbString(typeStr, "18"));
				break;
		}
	}

	/// <summary>
	/// Scales the whole label's transform, not one glyph.
	/// </summary>
	public void SetScaleFont(int iStrIndex, Vector2 v2Scale)
	{
		transform.localScale = v2Scale;
	}

	#region Normal Mode
	/// <summary>
	/// Numeric text is padded to two digits when bTextTypeD2 is set ({0:00} turns 7 into 07) and
	/// then passed to BM_cScoreFont.BM_FormatString; non-numeric text is used as given.
	/// </summary>
	void UpdateLabel(ref string text) {

		int iValue = 0;
		if (int.TryParse(text, out iValue)) {

			if (bTextTypeD2)
				text = string.Format("{0:00}", iValue);


			text = BM_cScoreFont.BM_FormatString(text, ",", 3);
		}

		// Text longer than the seven-sprite pool is ignored, and the previous glyphs stay on
		// screen.
		if (text.Length > 7)
			return;

		UISpriteData pSpD = null;
		float scale = 0;
		for (int i=0; i<sprFont.Length; i++) {
			if (i > text.Length - 1) {
				sprFont[i].gameObject.SetActive(false);
				sprFont[i].width = 0;
				sprFont[i].height = 0;
			} else {
				sprFont[i].gameObject.SetActive(true);
				// Any character missing from dictString throws KeyNotFoundException, so text must
				// use only the mapped characters.
				sprFont[i].spriteName = dictString[text[i].ToString()];
				pSpD = cAtlas.GetSprite(sprFont[i].spriteName);
				// Width ends up as the atlas sprite's own width rounded, and height keeps its
				// aspect: a 40x60 sprite with iFontSize 32 gives scale 1.25, width 40 and height
				// 60.
				scale = (float)pSpD.width / iFontSize;
				sprFont[i].width = Mathf.RoundToInt(iFontSize * scale);
				sprFont[i].height = (int)(sprFont[i].width * ((float)pSpD.height / pSpD.width));
				sprFont[i].transform.localScale = Vector3.one;
			}
		}

		Vector2 linePos = Vector2.zero;
		switch (eAlign)
		{
		case _eAlignMode.eRIGHT:
			// Right alignment places the last character at 0 and steps left by half of each
			// adjacent pair's widths; with widths 20 and 30, character 1 sits at 0 and character 0
			// at -25.
			for (int i = text.Length - 1; i > -1; i--)
			{
				if (text.Length == 1)
				{
					sprFont[i].transform.localPosition = linePos;
				}
				else
				{
					sprFont[i].transform.localPosition = linePos;
					if (i > 0)
					{
						linePos.x = (linePos.x - (sprFont[i].width * 0.5f + sprFont[i - 1].width * 0.5f));
					}
				}
			}
			break;
		case _eAlignMode.eLEFT:
			// Left alignment starts at 0 and advances each character by the full width of the one
			// before it.
			for (int i = 0; i < text.Length; i++)
			{
				sprFont[i].transform.localPosition = linePos;
				linePos.x = (linePos.x + sprFont[i].width);
			}
			break;
		case _eAlignMode._eCENTER:
			// Center alignment sums the widths of characters 1 onward, starts at minus half that
			// sum, then advances by each width; widths 20 and 30 give -15 and 5. A single
			// character is placed at 0.
			int iInitIndex = text.Length - 1;
			for (int i = 1; i < text.Length; i++)
			{
				linePos.x = linePos.x + sprFont[i].width;
			}
			linePos.x = linePos.x / -2;

			try {
				if ((iInitIndex + 1) % 2 == 0) {
					for (int i = 0; i < text.Length; i++) {
						sprFont[i].transform.localPosition = linePos;
						linePos.x = linePos.x + sprFont[i].width;
					}
				} else if (iInitIndex > 0) {
					for (int i = 0; i < text.Length; i++) {
						sprFont[i].transform.localPosition = linePos;
						linePos.x = linePos.x + sprFont[i].width;
					}
				} else {
					sprFont[iInitIndex / 2].transform.localPosition = Vector3.zero;
				}
			} catch(System.IndexOutOfRangeException e) {
				Debug.Log(gameObject.name + " :: " + e.Message);
			}
			break;
		}
	}
	#endregion Normal Mode
}
