/*
 * Settings popup that shows the last save time and a login or logout label. It mirrors the sound
 * and music flags of the user config in on/off button graphics and toggles them, saving at once.
 * The login button either logs out of the `google` singleton or logs in through it, and both
 * routes reload the lobby. Closing resets the UI controller's window mode, runs the base close
 * coroutine, then calls BM_cUIController.setInit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 세팅 팝업
/// </summary>
public class BM_cSettingUI : BM_cUIBase
{
	public GameObject goBtnSound;

	public GameObject goBtnBgm;

	public UILabel m_lbLastSave, m_lbLastSaveTime;
	public UILabel m_lbLogIn;		///< 로그인 텍스트

	public UILabel m_lbSaveSceen;
	public GameObject m_SelectLanguagePopup;
	public GameObject m_HelpScreen;

	/// <summary>
	/// Sets the clips the base class plays when opening and closing, and routes the back key to
	/// Close.
	/// </summary>
	protected override void Awake()
	{
		aclWndOpen = Resources.Load("AnimationClip/bottom_open") as AnimationClip;
		aclWndClose = Resources.Load("AnimationClip/bottom_closed") as AnimationClip;

		if (GetComponent<BackButtonListener>() != null)
		{
			GetComponent<BackButtonListener>().Open(Close);
		}
	}
	
	public override void OnEnable()
	{
		base.OnEnable ();

		m_lbLastSave.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(8);
		m_lbLastSaveTime.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.LastSaveTime;

		// 구글 로그인 또는 로그 아웃 판단 (bGoogleLogin 아님!)
		if (MonoSingleton<google>.Instance.bLogin)
		{
			m_lbLogIn.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(34);
		}
		else
		{
			m_lbLogIn.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(10);
		}
	}

	/// <summary>
	/// 세팅 팝업 오픈
	/// </summary>
	public override IEnumerator BM_OpenWndAction()
	{
		// Button states are set only after the base open finishes, since SetButtonState ignores
		// buttons not yet active in the hierarchy.
		yield return StartCoroutine(base.BM_OpenWndAction());

		//저장된 설정값 로드
		SetButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound, goBtnSound);
		SetButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic, goBtnBgm);
	}

	/// <summary>
	/// 버튼 초기화 함수
	/// </summary>
	/// <param name="bSetting">켜짐/꺼짐 상태</param>
	/// <param name="goBtn">초기화 할 버튼 오브젝트</param>
	public void SetButtonState(bool bSetting, GameObject goBtn)
	{
		if (goBtn == null)
		{
			return;
		}

		// An inactive button is left as it is; otherwise only the graphic group matching bSetting
		// is shown, and its first two sprites are resized to pixel size.
		if (!goBtn.activeInHierarchy)
		{
			return;
		}
		
		goBtn.transform.Find("On").gameObject.SetActive(bSetting);
		goBtn.transform.Find("Off").gameObject.SetActive(!bSetting);
		
		if (bSetting)
		{
			goBtn.transform.Find("On").GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
			goBtn.transform.Find("On").GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
		}
		else
		{
			goBtn.transform.Find("Off").GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
			goBtn.transform.Find("Off").GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	//게임센터 로그인 버튼
	public void BTN_LOGIN()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

		// Logging out reloads the lobby at once; logging in reloads it from the callback whether
		// or not the login succeeded.
		if (MonoSingleton<google>.Instance.bLogin)
		{
			// 구글 로그 아웃
			MonoSingleton<google>.Instance.LogoutGPGS();
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY);
		}
		else
		{
			// 구글 로그인
			MonoSingleton<google>.Instance.LoginGPGS(
				delegate(bool _success) {
					MonoSingleton<google>.Instance.bLogin = _success;

					if (MonoSingleton<google>.Instance.bLogin)
					{
						// Only a successful login marks the saved profile as logged in, writes the
						// file and creates the battle manager's local info.
						MonoSingleton<BM_cAppController>.Instance.sUserInfo.bGoogleLogin = true;
						MonoSingleton<BM_cAppController>.Instance.SaveFile();

						ISingleton<BattleManager>.Instant.CreateLocalInfo();
					}

					MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY);
				}
			);
		}
	}

	/// <summary>
	/// bSetValue is a ref to the config field, so the flip lands in sUserInfo before SaveFile
	/// writes it. The toggle and the save happen even when SetButtonState skips an inactive button.
	/// </summary>
	public void OnChangeSettingButton(ref bool bSetValue, GameObject goBtn)
	{
		bSetValue = !bSetValue;
		SetButtonState(bSetValue, goBtn);
		MonoSingleton<BM_cAppController>.Instance.SaveFile();

		// Only the music button calls BM_PlaySound(0), after its flag has been flipped.
		if (goBtn == goBtnBgm)
		{
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySound(0);
		}

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
	}


	/// <summary>
	/// 효과음 켜짐/꺼짐
	/// </summary>
	public void BTN_SOUND_ON_OFF()
	{
		OnChangeSettingButton(ref MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound, goBtnSound);
	}

	/// <summary>
	/// bgm 켜짐 / 꺼짐
	/// </summary>
	public void BTN_MUSIC_ON_OFF()
	{
		OnChangeSettingButton(ref MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic, goBtnBgm);
	}

	public void BTN_LANGUAGE()
	{
		m_SelectLanguagePopup.SetActive(true);
	}

	public void BTN_HELPSCREEN()
	{
		m_HelpScreen.SetActive(true);
	}

	public void BTN_HELPSCREENCLOSE()
	{
		m_HelpScreen.SetActive(false);
	}

	public void BTN_RATING()
	{
		// Opens the app's store page through a market URI.
		Application.OpenURL("market://details?id=com.norvono.csf");
	}

	public void BTN_MAILTO()
	{
		// Joins the mailto scheme, the manager mail address field, and fixed subject and body text
		// into one URL.
		Application.OpenURL(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] {
				"mailto:", MonoSingleton<BM_cAppController>.Instance.m_strMngMailAddr, "?subject=", "Title", "&body=", "Text"
			}));
	}

	/// <summary>
	/// 닫기 버튼 처리
	/// </summary>
	public void Close()
	{
		StartCoroutine(closeWindow());
	}
	
	/// <summary>
	/// 세팅 팝업 종료 
	/// </summary>
	public override IEnumerator closeWindow()
	{
		// The window mode is reset before the close animation starts; setInit runs only after the
		// base close coroutine finishes.
		MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eNOTOPENED;
		yield return StartCoroutine(base.closeWindow());
		BM_cUIController.setInit(this);
	}
}
