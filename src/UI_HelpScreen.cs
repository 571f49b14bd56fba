/*
 * Help screen that fills its labels with localised text and hands closing over to the settings
 * popup. Each time it is enabled, it registers Close with the back-button listener, if one is
 * attached. It then reloads every label from the string table, so the text matches the current
 * language on every opening.
 */
using UnityEngine;

public class UI_HelpScreen : MonoBehaviour
{
	/// <summary>
	/// Every label must be assigned in the inspector, because OnEnable writes to all twenty-two
	/// without checks.
	/// </summary>
	public UILabel	m_Story1;
	public UILabel	m_Story2;
	public UILabel	m_Story3;
	public UILabel	m_Story4;
	public UILabel	m_GamePlay1;
	public UILabel	m_GamePlay2;
	public UILabel	m_Score1;
	public UILabel	m_Score2;
	public UILabel	m_Tern1;
	public UILabel	m_Tern2;
	public UILabel	m_Jewelry1;
	public UILabel	m_Jewelry2;
	public UILabel	m_Cookies1;
	public UILabel	m_Cookies2;
	public UILabel	m_Drops1;
	public UILabel	m_Drops2;
	public UILabel	m_Special1;
	public UILabel	m_Special2;
	public UILabel	m_Item0_1;
	public UILabel	m_Item0_2;
	public UILabel	m_Item1_1;
	public UILabel	m_Item1_2;

	public BM_cSettingUI m_SettingPopup;

	/// <summary>
	/// Closing goes through m_SettingPopup rather than deactivating this object, so the settings
	/// popup decides what follows.
	/// </summary>
	public void Close()
	{
		m_SettingPopup.BTN_HELPSCREENCLOSE();
	}

	void OnEnable()
	{
		// Registration is in OnEnable rather than Start, so the listener gets Close on every
		// opening, not just the first.
		if (GetComponent<BackButtonListener>() != null)
		{
			GetComponent<BackButtonListener>().Open(Close);
		}

		// The labels map in field order to SETTING_HELPSCREEN1 through SETTING_HELPSCREEN22. The
		// four story lines come first, then pairs for each later field group. A new label needs
		// both a field and its own string id here.
		m_Story1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN1);
		m_Story2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN2);
		m_Story3.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN3);
		m_Story4.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN4);
		m_GamePlay1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN5);
		m_GamePlay2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN6);
		m_Score1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN7);
		m_Score2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN8);
		m_Tern1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN9);
		m_Tern2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN10);
		m_Jewelry1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN11);
		m_Jewelry2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN12);
		m_Cookies1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN13);
		m_Cookies2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN14);
		m_Drops1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN15);
		m_Drops2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN16);
		m_Special1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN17);
		m_Special2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN18);
		m_Item0_1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN19);
		m_Item0_2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN20);
		m_Item1_1.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN21);
		m_Item1_2.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.SETTING_HELPSCREEN22);
	}
}
