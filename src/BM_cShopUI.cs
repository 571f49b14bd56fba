/*
 * Shop window that, when enabled, fills five price labels from localized strings and gives each a
 * country prefix sprite picked by the configured language. Buying is handled per slot by
 * BM_cBtnShopItem; BM_BTN_BUY here only plays a sound, logs and shows the system popup for store
 * type 2. Closing waits a frame, runs the base close, then deactivates the object, whose OnDisable
 * tells the app controller that the shop closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 상점 UI
/// </summary>
public class BM_cShopUI : BM_cUIBase
{
	[System.Serializable]
	public struct _sShopUIItemSlot
	{
		public UILabel lbValue;
		public UILabel lbDescription;
		public UILabel lbTagValue;
		public UILabel lbBonusValue;
	}

	public UILabel[] m_lbPrice;
	public UISprite[] m_CountryPrefix;
	public UIAtlas m_CountryPrefixAtlas;
	
	/// <summary>
	/// 행성 구매를 위해 파티클 이펙트를 UI 창에서 사용해야 됨으로 Panel의 Depth를 확인해서 조정해줌
	/// </summary>
	public int iDepth;
	public int iSortingOrder;
	public bool bFirstGacha = false;
	public bool bGachaNormal = false;
	
    /// <summary>
    /// 초기화
    /// </summary>
	private void Awake()
    {
		bGachaNormal = false;

		aclWndOpen = Resources.Load("AnimationClip/MiniMap_open") as AnimationClip;
		aclWndClose = Resources.Load("AnimationClip/MiniMap_closed") as AnimationClip;
		
		// The panel's starting depth and sorting order are kept in public fields for code that
		// reads them later.
		iDepth = GetComponent<UIPanel>().depth;
		iSortingOrder = GetComponent<UIPanel>().sortingOrder;
		
		if (GetComponent<BackButtonListener>() != null)
		{
			GetComponent<BackButtonListener>().Open(Close);
		}
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Both arrays need at least five elements; indices 0 to 4 take language strings 50 to 54.
        m_lbPrice[0].text = MonoSingleton<BM_cAppController>.Instance.GetLangString(50);
        m_lbPrice[1].text = MonoSingleton<BM_cAppController>.Instance.GetLangString(51);
        m_lbPrice[2].text = MonoSingleton<BM_cAppController>.Instance.GetLangString(52);
        m_lbPrice[3].text = MonoSingleton<BM_cAppController>.Instance.GetLangString(53);
        m_lbPrice[4].text = MonoSingleton<BM_cAppController>.Instance.GetLangString(54);

		// The atlas sprite list must follow the language enum order; for example, enum value 2
		// selects the third sprite.
		string sPrefixSpriteName = m_CountryPrefixAtlas.spriteList[(int)MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.eLanguage].name;

		m_CountryPrefix[0].spriteName = sPrefixSpriteName;
		m_CountryPrefix[1].spriteName = sPrefixSpriteName;
		m_CountryPrefix[2].spriteName = sPrefixSpriteName;
		m_CountryPrefix[3].spriteName = sPrefixSpriteName;
		m_CountryPrefix[4].spriteName = sPrefixSpriteName;
    }

	/// <summary>
	/// 비활성화
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		// Runs on any deactivation, including the SetActive(false) at the end of closeWindow.
		MonoSingleton<BM_cAppController>.Instance.CloseShop();
	}

	//탭 변경
	public void ChangeShopTab()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
	}
	
	/// <summary>
	/// 상점 오픈
	/// </summary>
	public override IEnumerator BM_OpenWndAction()
	{
		// Replaces the base open action without calling it, waiting only until the end of the
		// frame.
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// 닫기 버튼 처리
	/// </summary>
	public void Close()
	{
		StartCoroutine(closeWindow());
	}
	
	/// <summary>
	/// 상점 닫기
	/// </summary>
	public override IEnumerator closeWindow()
	{
		// Both named scenes wait one frame, and only the lobby resets the window mode; other
		// scenes go straight to the base close.
		switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
		{
		case "0_InGame":
			yield return null;
			break;
		case "0_Lobby":
			yield return null;
			MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
			break;
		}

		yield return StartCoroutine(base.closeWindow());
		
		gameObject.SetActive(false);
	}

	private void CheckTouchNetDelay()
	{
	}
	
	/// <summary>
	/// 상점 버튼 클릭
	/// </summary>
	/// <param name="iBuyIdx"></param>
	/// <param name="iStoreType"></param>
	public void BM_BTN_BUY(int iBuyIdx, int iStoreType)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		
		Debug.Log("iBuyIdx:" + iBuyIdx + ", " + iStoreType);

		// Store type 2 shows the system popup with an empty message; other types only play the
		// sound and log.
		if (iStoreType == 2)
		{
			MonoSingleton<BM_cAppController>.Instance.SetSysPopup(true, string.Empty);
		}
	}
}
