/*
 * Runs the logo scene. Awake hides the guest button, fades the scene in and loads the terms and
 * personal-information texts. Start begins a Google Play Games login when the saved profile
 * records one, then either opens the Korean consent panel or calls Login directly. Login shows a
 * loading bar, which BarProcess fills from the app controller's m_LoadProcess counter while the
 * game data loads, and then moves to the lobby scene. The consent handler flips the two agreement
 * flags and calls Login once both are true.
 */
using UnityEngine;
using System.Collections;

public class BM_cLogo : MonoBehaviour 
{
    public bool bCheckWaitCo;
    /// <summary>
    /// While true, AgreeTermAndCondition ignores every press; Awake and
    /// Logo_DefaultButtonSetting(true) set it to false.
    /// </summary>
    public bool bTouchLogo_LocalLogin;
    /// <summary>
    /// Current fill width in pixels; the full bar is 380 wide.
    /// </summary>
    private float    m_fLogoLoadingBarTot;
    /// <summary>
    /// Pixels per loaded item: 380 divided by the item count, e.g. 380 / 4 = 95.
    /// </summary>
    private float    m_fLogoLoadingBarStep;
    private int      m_iLogoLoadingBarKind;
    public Animation      animStand;
    public Transform panelLocalizeLogo;
    public GameObject goTitleLogo;
    public GameObject m_goLogoLoadingBar;
    public GameObject goGuest_btn;
    public GameObject goGuest_btn_Kakao;
    public GameObject goKakao_btn;
    public GameObject goKakao_Agreement;
    public GameObject goKakaoObject;
    public GameObject goKakaoTermPage;

    private TextAsset textAgreement;
    private TextAsset textPersonalInfo;

    /// <summary>
    /// Set by the first Login call so that the loading sequence runs only once.
    /// </summary>
    public bool m_bLogoShowProgressBar;
    void Awake()
    {
        BM_cSceneController sceneController = MonoSingleton<BM_cSceneController>.Instance;
        BM_cAppController appController = MonoSingleton<BM_cAppController>.Instance;
        IAPManager iap = MonoSingleton<IAPManager>.Instance;
        AdMobManager admob = MonoSingleton<AdMobManager>.Instance;

        // False does not hide the guest button at once; it schedules Logo_CloseBtn 0.1 seconds
        // later.
        Logo_DefaultButtonSetting(false);        
        bTouchLogo_LocalLogin = false;

        MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_Logo";
        MonoSingleton<BM_cAppController>.Instance.bClearNewStage = false;

        MonoSingleton<BM_cSceneController>.Instance.ReverseFade();

        textAgreement = Resources.Load<TextAsset>("data/TermAndCondition");
        textPersonalInfo = Resources.Load<TextAsset>("data/PersonalInformation");
    }

    void Start()
    {
        // The login result is stored in google's bLogin, which the settings buttons watch, and on
        // success the local battle info is created.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.bGoogleLogin)
        {
            MonoSingleton<google>.Instance.LoginGPGS((_success) =>
            {
                MonoSingleton<google>.Instance.bLogin = _success;

                if (MonoSingleton<google>.Instance.bLogin)
                {
                    ISingleton<BattleManager>.Instant.CreateLocalInfo();
                }
            });
        }

        // Called without waiting for the login callback, so consent and loading run while the
        // login is still pending.
        CheckAggree();
    }

    void CheckAggree()
	{
        // Consent is asked only when the language is Korean and at least one of the two flags is
        // false; otherwise loading starts at once.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.eLanguage == BM_eLocalizeType.Kor &&
           (!MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo ||
           !MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond))
        {
            BM_sConfiguration config = MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig;

            goKakaoObject.SetActive(true);
            // Shows each row's agree or disagree marker from the saved flags.
            SetActiveAgreement(config.bAgreeTermCond, config.bAgreePersonalInfo);
        }
        else
            StartCoroutine(Login());
    }

    #region 로딩바
    /// <summary>
    /// Shows or hides the bar. When shown, it resets the fill to zero, sets the label and starts
    /// BarProcess. Transform child 1 is the fill texture and child 2 the label.
    /// </summary>
    public void BM_LogoLoadingBarActive(bool bActive, int iKind = 0, int iMaxCnt = 1)
    {
        m_goLogoLoadingBar.SetActive(bActive);

        m_iLogoLoadingBarKind = iKind;

        m_fLogoLoadingBarTot = 0;

        if (bActive)
        {
            // 특별 처리때문에 0일때 예외처리
            if (iMaxCnt == 0 && m_iLogoLoadingBarKind == 1)
            {
                // Kind 1 with a count of zero keeps the step from the previous call, so the bar
                // starts one old step wide instead of dividing 380 by zero.
                m_fLogoLoadingBarTot += m_fLogoLoadingBarStep;
                m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = (int)m_fLogoLoadingBarTot;
            }
            else
            {
                // Example: 5 items give a step of 76 pixels.
                m_fLogoLoadingBarStep = 380f / iMaxCnt;

                m_fLogoLoadingBarTot = 0;
                m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = (int)m_fLogoLoadingBarTot;
            }

            m_goLogoLoadingBar.transform.GetChild(2).GetComponent<UILabel>().text = "Loading..";

            StartCoroutine(BarProcess(iMaxCnt));
        }
    }

    /// <summary>
    /// Each frame sets the fill to 380 × m_LoadProcess / iMaxCnt (2 of 5 loaded gives 152 pixels).
    /// The loop ends only once the counter passes iMaxCnt.
    /// </summary>
    private IEnumerator BarProcess(int iMaxCnt)
    {
        while (MonoSingleton<BM_cAppController>.Instance.m_LoadProcess <= iMaxCnt)
        {
            int nSize = (int)(380f * MonoSingleton<BM_cAppController>.Instance.m_LoadProcess / iMaxCnt);
            m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = nSize;

            yield return null;
        }

        // Caps the fill at the full 380-pixel width.
        if (m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width > 380)
            m_goLogoLoadingBar.transform.GetChild(1).GetComponent<UITexture>().width = 380;
    }
    #endregion

    /// <summary>
    /// Unity passes true when the application gains focus. In that case the named method is invoked
    /// by Invoke after 2 seconds.
    /// </summary>
    void OnApplicationFocus(bool bPause)
    {
        if (bPause)
        {
            Invoke("LogoLostWebView", 2f);
        }
    }

    #region 코루틴
    /// <summary>
    /// Returns at once when the bar is already shown, so calls from both CheckAggree and the
    /// consent handler start loading only once. Otherwise it waits for
    /// BM_coAppController_LoadData(1) and then goes to the lobby.
    /// </summary>
    public IEnumerator Login()
    {
        if (m_bLogoShowProgressBar)
        {
            yield break;
        }

        m_bLogoShowProgressBar = true;
        // Kind 1 with LOAD_DATA_CNT items makes the bar follow m_LoadProcess up to that count.
        BM_LogoLoadingBarActive(true, 1, BM_cAppController.LOAD_DATA_CNT);

        MonoSingleton<BM_cAppController>.Instance.SetSysPopup(false, string.Empty);

        // The lobby switch waits until this data-loading coroutine has finished.
        yield return StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_coAppController_LoadData(1));
        MonoSingleton<BM_cSceneController>.Instance._NoLodingImage = true;
        MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
    }
    #endregion

    #region ButtonFunc
    /// <summary>
    /// True makes input possible again and shows the guest button, queuing the open animation
    /// before the idle one. False hides the button 0.1 seconds later.
    /// </summary>
    public void Logo_DefaultButtonSetting(bool bEnable)
    {
        if (bEnable)
        {
            bTouchLogo_LocalLogin = false;

            goGuest_btn.SetActive(true);
            goGuest_btn.GetComponent<Animation>().PlayQueued("InGame_Baloon_Open");
            goGuest_btn.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
        }
        else
            Invoke("Logo_CloseBtn", 0.1f);
    }

    void Logo_CloseBtn()
    {
        goGuest_btn.SetActive(false);
    }

    /// <summary>
    /// Objects without an Animation are ignored. Button_Ani is not restarted while it plays, and
    /// the idle animation is queued after it.
    /// </summary>
    public void ButtonTouchAnim(GameObject go)
    {
        if (go.GetComponent<Animation>() == null)
            return;

        if (go.GetComponent<Animation>().IsPlaying("Button_Ani") == false)
        {
            go.GetComponent<Animation>().Play("Button_Ani");
            go.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
        }
    }

    /// <summary>
    /// Child 0 of the panel is the terms row and child 1 the personal-info row; in each row, child
    /// 0 shows when the flag is true and child 1 when it is false.
    /// </summary>
    public void SetActiveAgreement(bool agreeTerm, bool agreePersonalInfo)
    {
        goKakao_Agreement.transform.GetChild(0).GetChild(0).gameObject.SetActive(agreeTerm);
        goKakao_Agreement.transform.GetChild(0).GetChild(1).gameObject.SetActive(!agreeTerm);

        goKakao_Agreement.transform.GetChild(1).GetChild(0).gameObject.SetActive(agreePersonalInfo);
        goKakao_Agreement.transform.GetChild(1).GetChild(1).gameObject.SetActive(!agreePersonalInfo);
    }

    /// <summary>
    /// goType is the pressed control (Agree, DisAgree, View or CloseTermPage) and goMsgType the row
    /// it belongs to. Kakao_Yakgwan maps to bAgreeTermCond and Kakao_PersonalInfo to
    /// bAgreePersonalInfo.
    /// </summary>
    public void AgreeTermAndCondition(GameObject goMsgType, GameObject goType)
    {
        if (bTouchLogo_LocalLogin)
            return;

        UILabel termLabel = null;
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        switch (goType.name)
        {
            #region Agree Setting
            // Pressing the control named Agree clears the row's flag, swaps the row to its
            // DisAgree node and hides goKakao_btn; nothing is saved here.
            case "Agree":
                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond = false;
                        goKakao_Agreement.transform.Find("Kakao_Yakgwan/DisAgree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.Find("Kakao_Yakgwan/Agree").gameObject.SetActive(false);
                        break;
                    case "Kakao_PersonalInfo":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo = false;
                        goKakao_Agreement.transform.Find("Kakao_PersonalInfo/DisAgree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.Find("Kakao_PersonalInfo/Agree").gameObject.SetActive(false);
                        break;
                }
                goKakao_btn.SetActive(false);
                break;
            #endregion
            #region DisAgree Setting
            // Pressing the control named DisAgree sets the row's flag and swaps the row to its
            // Agree node.
            case "DisAgree":
                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond = true;

                        goKakao_Agreement.transform.Find("Kakao_Yakgwan/Agree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.Find("Kakao_Yakgwan/DisAgree").gameObject.SetActive(false);
                        break;
                    case "Kakao_PersonalInfo":
                        MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo = true;

                        goKakao_Agreement.transform.Find("Kakao_PersonalInfo/Agree").gameObject.SetActive(true);
                        goKakao_Agreement.transform.Find("Kakao_PersonalInfo/DisAgree").gameObject.SetActive(false);
                        break;
                }

                // Once both flags are true, the config is saved and loading starts. The guard in
                // Login stops any second start.
                if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreePersonalInfo &&
                    MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bAgreeTermCond)
                {
                    MonoSingleton<BM_cAppController>.Instance.SaveFile();
                    StartCoroutine(Login());
                }
                break;
            #endregion
            #region View Page
            case "View":
                goKakaoTermPage.SetActive(true);
                // The scrollbar is detached while the text changes and attached again afterwards.
                // The view position is then updated and the bar value reset to 0.
                UIScrollView sc = goKakaoTermPage.transform.Find("TextDraggable/Scrollview").GetComponent<UIScrollView>();
                sc.verticalScrollBar = null; 
                termLabel = goKakaoTermPage.transform.Find("TextDraggable/Scrollview/lbTextTerm").GetComponent<UILabel>();
                UILabel termTitle = goKakaoTermPage.transform.Find("Title").GetComponent<UILabel>();

                switch (goMsgType.name)
                {
                    case "Kakao_Yakgwan":
                        // Texts come from the assets loaded in Awake, each with a leading newline.
                        termLabel.text = "\n" + textAgreement.text;
                        termTitle.text = "이용 약관";
                        break;
                    case "Kakao_PersonalInfo":
                        termLabel.text = "\n" + textPersonalInfo.text;
                        termTitle.text = "개인정보 수집, 이용 동의";
                        break;
                }
                sc.verticalScrollBar = sc.transform.parent.GetChild(1).GetComponent<UIScrollBar>();
				Debug.Log(sc.transform.parent.GetChild(1).GetComponent<UIScrollBar>().value);
                sc.UpdatePosition();
                sc.verticalScrollBar.value = 0;
                sc.UpdateScrollbars();
				Debug.Log(sc.transform.parent.GetChild(1).GetComponent<UIScrollBar>().value);

                break;
            #endregion
            #region Close Page
            case "CloseTermPage":
                // The text is cleared before the page hides, so the next View fills it fresh.
                termLabel = goKakaoTermPage.transform.Find("TextDraggable/Scrollview/lbTextTerm").GetComponent<UILabel>();
                termLabel.text = string.Empty;
                goKakaoTermPage.SetActive(false);
                break;
                #endregion
        }
    }
    #endregion
}
