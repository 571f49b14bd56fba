/*
 * Daily reward popup. On enable it picks the icon and count for m_ItemType, loads the localised
 * title and button text, and plays the "Open" tween. Close grants the reward into user info, saves
 * it and plays "Close". OnTweenComplete hides the popup only once it has been closed.
 */
using UnityEngine;

public class UI_DayReward : MonoBehaviour
{
	public UISprite m_ItemSprite;
	public UILabel m_TitleLabel;
	public UILabel m_ConfirmLabel;
	public UILabel m_CountLabel;

	public string m_ItemSprite0;
	public string m_ItemSprite1;
	public string m_ItemSprite2 = "UI_Lobby_Top_Diamond";
	public int m_ItemType = 0;		//0 - single , 1 - cross , 2 - gem

	/// <summary>
	/// Stops the reward being granted twice if Close runs again before the close tween ends. It is
	/// reset on every enable.
	/// </summary>
	bool m_isClose = false;

	void Start()
	{
		if (GetComponent<BackButtonListener>() != null)
		{
			GetComponent<BackButtonListener>().Open(Close);
		}
	}

	void OnEnable()
	{
		m_isClose = false;

		// Any other type value leaves the sprite and count as they were.
		switch (m_ItemType)
		{
			case 0 :
				m_ItemSprite.spriteName = m_ItemSprite0;
				m_CountLabel.text = "1";
				break;
			case 1 :
				m_ItemSprite.spriteName = m_ItemSprite1;
				m_CountLabel.text = "1";
				break;
			case 2 :
				m_ItemSprite.spriteName = m_ItemSprite2;
				// The shown "800" matches the 800 gems added in Close, so change both together.
				m_CountLabel.text = "800";
				break;
		}
		m_ItemSprite.MakePixelPerfect();

		m_TitleLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.DAY_REWARD_TITLE);
		m_ConfirmLabel.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)eStringAll.COMMON_CONFIRM_OK);
		GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Open");
	}

	public void Close()
	{
		if (m_isClose)
			return;

		switch (m_ItemType)
		{
			case 0 :
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem++;
				break;
			case 1 :
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem++;
				break;
			case 2 :
				MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem += 800;
				break;
		}
		// Saves straight after granting, so the reward persists even if the popup never finishes
		// closing.
		MonoSingleton<BM_cAppController>.Instance.SaveFile();

		m_isClose = true;
		GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("Close");
	}

	public void OnTweenComplete()
	{
		// The open tween also ends here, and the flag keeps that from hiding the popup.
		if (m_isClose)
			gameObject.SetActive(false);
	}


}
