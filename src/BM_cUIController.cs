/*
 * Drives the lobby screen. On wake it hides both sub-system popups, reverses the fade, spawns one
 * stage button per game-manager entry, shows the daily gift once per local date, and keeps the top
 * anchor below any ad banner. Button helpers play a press animation, and BTN_PVP gates the PVP
 * popup behind progress, sign-in and network checks. The ShowLobbyUI methods show or fade the
 * panels in _UIGroup together. Most work goes through BM_cAppController and other MonoSingleton
 * instances, which must exist before Awake runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
public class BM_cUIController : MonoSingleton<BM_cUIController> {

    #region DECLASE
    public BM_eWindowMode eCurrentMode;
    public bool bRecieveDailyGift;
    public bool bCamDragMoveValid;

    public GameObject goHeartFreeBG, goHeartTimerBG, goModalBG, goDailyGift, goTopAnchor;
    public GameObject[] goSetOnLobby;
    public UILabel lbHeartFreeTimer, lbHeart, lbHeartTimer, lbGem, lbGold, lbBattleTitle;
    public BM_cShopUI cShopUI;
    public BM_cSettingUI cSettingUI;

    //save screen
    public GameObject SaveScreen;

    bool bClickCloseDailyGift;
	//ADD 180918
	public GameObject _PVPPopup;

	//add 201220
	public UIPanel[] _UIGroup;
    #endregion

	#region UNITY_FUNCTION
	private void Awake()
	{
        MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, string.Empty);
        MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup2(false, string.Empty);
        MonoSingleton<BM_cAppController>.Instance.bLoadingScene = false;
        //Ani effect
        MonoSingleton<BM_cSceneController>.Instance.ReverseFade();
        //Sound
        MonoSingleton<BM_cAppController>.Instance.bLoadingScene = false;
        // Sound 0 plays only for 0_Lobby. In 0_InGame, Awake stops here, so the modal background,
        // banner listener, stage buttons and daily gift are all skipped; other scene names fall
        // through to that setup.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName) {
            case "0_Lobby":
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySound(0);
                break;
            case "0_InGame":
                return;
        }
        
        
		

		goModalBG.SetActive(false);
		eCurrentMode = BM_eWindowMode.eNOTOPENED;
        bCamDragMoveValid = false;

        // Positions the anchor for the current banner state now, then registers so that later
        // banner shows or hides move it again.
        OnBannerShow(MonoSingleton<AdMobManager>.Instance._bannerLoaded);
        MonoSingleton<AdMobManager>.Instance._OnBannerShowListener = OnBannerShow;

        // 스테이지 데이터의 스테이지마다 버튼
        for (int i = 0; i < MonoSingleton<BM_cAppController>.Instance.m_asGameManager.Length; i++)
            Instantiate(Resources.Load<GameObject>("Prefab/StageButton"), transform).GetComponent<UI_StageButton>().Open(i);

        // 하루 한 번 선물
        string strToday = System.DateTime.Now.ToString("yyyy-MM-dd");
        // The local date as yyyy-MM-dd is compared as text; storing it at once means another Awake
        // on the same date finds a match and skips the gift.
        bRecieveDailyGift = MonoSingleton<BM_cAppController>.Instance.sUserInfo.LastDailyGiftDay != strToday;
        if (bRecieveDailyGift)
        {
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.LastDailyGiftDay = strToday;
            goDailyGift.SetActive(true);
        }
    }

    /// <summary>
    /// Converts the banner's pixel height into UI units and sets the top anchor's y to half the
    /// scaled long side minus that distance. On a 1920x1080 screen, LocalPosW is 720*1920/1080 =
    /// 1280. A 100 px banner becomes 100/1080*1280 ≈ 118.5, so y = 640 - 118.5 = 521.5; with no
    /// banner, y is 640.
    /// </summary>
    void OnBannerShow(bool _show)
    {
        float fHeight = Mathf.Min(Screen.height, Screen.width);
        float fWidth = Mathf.Max(Screen.height, Screen.width);

        float LocalPosW = 720 * (fWidth / fHeight);
        float distance = 0;

        if (_show)
            distance = MonoSingleton<AdMobManager>.Instance.Screen_Banner_Height();
        else
            distance = 0;

        distance = (distance / Screen.height) * LocalPosW;

        Vector3 topAnchorPos = goTopAnchor.transform.localPosition;
        topAnchorPos.y = ((LocalPosW * 0.5f) - distance);
        goTopAnchor.transform.localPosition = topAnchorPos;
    }

    void OnEnable() {
        lbBattleTitle.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(76);
    }

    #endregion UNITY_FUNCTION

    #region UI_FUNCTION

    public static void setInit(BM_cUIBase onUI)
    {
		onUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays Button_Ani only when the object has an Animation and the clip is not already playing,
    /// so repeated taps do not restart it.
    /// </summary>
    public void UIButtonAni(GameObject go) {
        if(go.GetComponent<Animation>() == null)
            return;

        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
        }
    }

    /// <summary>
    /// Same check as UIButtonAni, callable without an instance.
    /// </summary>
    public static void UIButtonAniStatic(GameObject go) {
        if (go.GetComponent<Animation>() == null)
            return;

        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
        }
    }

    public void UIButtonAniQueue(GameObject go) {
        if (go.GetComponent<Animation>() == null)
            return;

        if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
        {
            go.GetComponent<Animation>().Play("Button_Ani");
            // Button_Ani_nomal is queued to play after the press clip ends.
            go.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
        }
    }

    #endregion UI_FUNCTION

    #region LOBBY_FUNCTION

    private void CheckTouchNetDelay()
    {
      
    }


    //ADD 180918
    public void BTN_PVP()
    {
        //테스트 모드에서는 무조건 PVP 열리게
        if (!MonoSingleton<BM_cAppController>.Instance._TestMode)
        {
            //stage 9 이상 플레이 체크
            if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum < 9)
            {
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString(88), BM_eMsgboxType.eMSG_OK);
                return;
            }
            //Login 체크
            
            if (!MonoSingleton<google>.Instance.bLogin)
            {
                // Without sign-in, a Yes/No box offers login. On success the flag is saved, battle
                // info is created and the lobby reloads through loading. This call returns without
                // opening the popup either way.
                MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString(90), BM_eMsgboxType.eMSG_YESNO, () =>
                {
                    MonoSingleton<google>.Instance.LoginGPGS((_success) =>
                    {
                        MonoSingleton<google>.Instance.bLogin = _success;

						if (MonoSingleton<google>.Instance.bLogin == true)
						{
							//google login 정보 있는지 flag 값 true
							MonoSingleton<BM_cAppController>.Instance.sUserInfo.bGoogleLogin = true;
							//save data 
							MonoSingleton<BM_cAppController>.Instance.SaveFile(null);
							//create battle info
							ISingleton<BattleManager>.Instant.CreateLocalInfo();
							//Go lobby
							MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY);
						}
                    });
                }, null);

                return;
            }
        }



        // In test mode this is reached without the progress and sign-in checks; only network
        // reachability can still block the popup.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString(2), BM_eMsgboxType.eMSG_OK);
        }
        else
        {
            //조건충족
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON, 0);
            _PVPPopup.SetActive(true);
        }
    }

	//add 201220
	public void ShowLobbyUIDirect(bool _show)
	{
		// Sets alpha and active state at once, with no fade.
		for (int i = 0; i < _UIGroup.Length; ++i)
		{
			_UIGroup[i].alpha = (_show == true ? 1 : 0);
			_UIGroup[i].gameObject.SetActive(_show);
		}
	}

	public void ShowLobbyUI(bool _show)
	{
		StartCoroutine(ShowLobbyUIProcess(_show));
	}

	/// <summary>
	/// Fades every panel in _UIGroup over 0.5 s. Showing activates the panels first so the fade-in
	/// is visible, and hiding deactivates them only after the loop ends. After 0.25 s of a fade-in,
	/// each alpha is 0.5.
	/// </summary>
	public IEnumerator ShowLobbyUIProcess(bool _show)
	{
		float fTime = 0f;

		if (_show == true)
			for (int i = 0; i < _UIGroup.Length; ++i)
				_UIGroup[i].gameObject.SetActive(true);

		while (fTime < 0.5f)
		{
			fTime += Time.deltaTime;

			for (int i = 0; i < _UIGroup.Length; ++i)
				if(_show == true)
					_UIGroup[i].alpha = fTime / 0.5f;
				else
					_UIGroup[i].alpha = 1 - fTime / 0.5f;

			yield return null;
		}

		// The last frame can overshoot 0.5 s, so alpha is snapped to exactly 1 or 0 here.
		for (int i = 0; i < _UIGroup.Length; ++i)
		{
			_UIGroup[i].alpha = (_show == true ? 1 : 0);
			_UIGroup[i].gameObject.SetActive(_show);
		}
	}

	#endregion LOBBY_FUNCTION
}
