/*
 * Runs the in-game HUD and popups of a puzzle stage. It slides the top, bottom, gem and PVP bars
 * in and out, and shows the mission-ready, mission-success, stage-success, stage-fail and settings
 * windows. Their buttons lead to scene loads, restarts or paid continues. Most shared state lives
 * on the BM_cGameController and BM_cAppController singletons: this class reads score, moves,
 * mission data and iGameEnd from them, and writes back play flags, gems and saved stage progress.
 * A stage usually runs EndTalkEvent, then TweenMissionInfoReady, then BM_StartGameFReadyPopup plus
 * a delayed SetMissionImage, and at the end CallPopup picks a result window from iGameEnd.
 * SetPopup must run before the ready popup, because it loads and attaches the clips that the popup
 * coroutines play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scene-wide singleton reached through MonoSingleton, so other game objects call these methods
/// directly on Instance.
/// </summary>
public class BM_cUI_Ingame : MonoSingleton<BM_cUI_Ingame>
{
	/// <summary>
	/// NGUI colour markup that opens a dark grey text span. The next constant is the tag that
	/// closes it.
	/// </summary>
	public const string strDefaultLbColor = "[4a4a4a]";

	public const string strDefaultEndLbColor = "[-]";

	/// <summary>
	/// Sprite set on a score star by SwitchStar once the score gauge passes that star's rank.
	/// </summary>
	private const string strOnStarSpriteName = "UI_Ingame_Top_Gage_StarOn";

	private const string strOffStarSpriteName = "UI_Ingame_Top_Gage_StarOff";

	/// <summary>
	/// Seconds of extra hold time. It is used after the ready balloon opens, after the PVP
	/// countdown, and as the length of the bonus-score count-up in Winpopup.
	/// </summary>
	private const float POPUPSHOWTIME = 1.5f;

	private const int FAILADDNUM = 2;

	/// <summary>
	/// Sizes the scratch arrays built in SetMissionImage.
	/// </summary>
	public int iMaxMissionObjNum = 5;

	/// <summary>
	/// fTweenWaitTime: not read by any method here.
	/// </summary>
	public float fTweenWaitTime = 1f;

	/// <summary>
	/// Set while BM_SetUIMode is running. Calls that arrive meanwhile are dropped, not queued.
	/// </summary>
	private bool bChangeUIMode;

	/// <summary>
	/// False while the ready sequence plays. BM_SettingButton refuses to open the settings window
	/// until it is true again.
	/// </summary>
	public bool bButtonPlay = true;

	public bool bClickGoWldMap;

	public bool bOpenItemPopup;

	public bool bOpenOption;

	public bool bPlaySettingAnim;

	/// <summary>
	/// While true, TweenNumber keeps animating digit by digit. The result buttons clear it, which
	/// makes a running tween jump to the final score.
	/// </summary>
	public bool bScoreShowSkip;

	public bool bSettingOn;

	/// <summary>
	/// Three gauge stars. InitStarScore places them at the rank percentages and SwitchStar lights
	/// them.
	/// </summary>
	public UnityEngine.GameObject[] arGoScoreStar = new UnityEngine.GameObject[3];

	public UISprite[] sprProgressPerc = new UISprite[4];

	public bool bStartCombo;

	public bool bUiIngameDropClick;

	public bool bUiIngameResetClick;

	public bool m_bNextReset;

	/// <summary>
	/// False while a result popup is still animating, and true once it has finished or a restart
	/// was pressed.
	/// </summary>
	public bool m_bWinPopEnd;

	public int m_iLvUpCheckGem;

	/// <summary>
	/// Stars earned this stage. BM_FillGage_Score counts them, SetPopupText resets them to zero,
	/// and Winpopup compares them with the saved best.
	/// </summary>
	private int iGetStarCount;

	public int[] m_aiTempIdx;

	[Range(0f, 1f)] public float[] ar_fCurProgressPlayers;

	[Range(0f, 1f)] public float[] ar_fTargetProgressPlayers;

	public bool[] ar_bIsChangeProgress = new bool[4];

	public UnityEngine.Transform trIngameEvent;

	public UnityEngine.Transform trMissionSlot;

	public UnityEngine.GameObject goBgBlack;

	public UnityEngine.GameObject goBossFace;

	public UnityEngine.GameObject goFiveLeftPopup;

	public UnityEngine.GameObject goMissionObject;

	public UnityEngine.GameObject goMissionReady;

	public UnityEngine.GameObject goMissionSuccess;

	public UnityEngine.GameObject goMissionType;

	public UnityEngine.GameObject goSetting;

	public UnityEngine.GameObject goStageFail;

	public UnityEngine.GameObject goStageSuccess;

	public UnityEngine.GameObject goRewardDiamond;

	public BM_cShopUI goShopUI;

	public UnityEngine.GameObject goItemPopup;

	/// <summary>
	/// Mission slot objects, resized to eight entries in Awake and filled by BM_CreateMissionObj. A
	/// slot that TransformMissionObject has claimed gets "_checked" appended to its name.
	/// </summary>
	public UnityEngine.GameObject[] arrgoMissionSlotSet;

	public UnityEngine.GameObject TopUI, DownUI, PVPUI, GemUI;

	public UnityEngine.GameObject TopAnchor;

	public UnityEngine.SpriteRenderer goEventTexture;

	public UnityEngine.Camera camBG;

	public UnityEngine.Camera _UICamera;

	public UnityEngine.Vector3 v3ItemOne;

	public UnityEngine.Vector3 v3ItemCross;

	public UnityEngine.Vector3 v3ItemTime;

	/// <summary>
	/// Per-slot positions written by InvokeSetMissionPos and used as targets for the start fly
	/// effect.
	/// </summary>
	public UnityEngine.Vector3[] arrv3MissionSlot;

	private _sGameManager sGameManager;

	public sResUICharSetting[,] ar_sResUICharset;

	public BM_cUILabel lbCurMove;

	public BM_cUILabel lbScore;

	public BM_cUILabel lbItemCross;

	public BM_cUILabel lbItemOne;

	public BM_cUILabel lbItemStageShuffle;

	public BM_cUILabel lbStageNum;

	public UILabel lbContinueGame;

	public UILabel lbStopGame;

	public UILabel lbScoreTitle;

	public UILabel lbStageTitle;

	private UnityEngine.AnimationClip clBaloonOff;

	private UnityEngine.AnimationClip clBaloonOpen;

	private UnityEngine.AnimationClip clBottomAddOpen;

	private UnityEngine.AnimationClip clBottomOpen;

	private UnityEngine.AnimationClip clCharPopupOff;

	private UnityEngine.AnimationClip clCharPopupOpen;

	private UnityEngine.AnimationClip clSucFailCharPopupOff;

	private UnityEngine.AnimationClip clSucFailCharPopupOpen;

	public UnityEngine.AnimationClip clBottomAddOff;

	public UnityEngine.AnimationClip clBottomOff;

	public UILabel lbTimeLabel;

	public UILabel lbMilisecLabel;

	public UISprite cMoveScoreGauge;

	public UISprite cTimeGauge;

	public UISlider cMyProgressGauge;

	public UIReuseGrid cItemGrid_Result;

	/// <summary>
	/// Score last written to lbScore, so FixedUpdate only rewrites the label when the score
	/// changes.
	/// </summary>
	private int _OldScore;

	public UI_PVPProgress _PVPProgress0;

	public UI_PVPProgress _PVPProgress1;

	public UILabel _CounterLabel;

	public UnityEngine.AnimationClip _MissionStandClip;

	public UnityEngine.AnimationClip _MissionIdleClip;

	/// <summary>
	/// -1 matches no mode. The first BM_SetUIMode call therefore closes nothing and passes the
	/// "already in this mode" check.
	/// </summary>
	private int _CurrentUIMode = -1;

	private bool _CurrentUIShow = false;

	/// <summary>
	/// The PVP 3-2-1 countdown plays only while this is true. TweenMissionInfoReady clears it after
	/// the first run.
	/// </summary>
	private bool _FirstMission = true;

	/// <summary>
	/// Plays the open or close clip of one HUD part. It returns false and does nothing if
	/// _ShowUIFlag already holds the requested state, so repeated calls don't queue duplicate
	/// clips. PlayQueued waits for any clip already playing on that part. The gem and PVP bars
	/// reuse the top bar's clip names.
	/// </summary>
	private bool ShowUI(UIType _type, bool _show)
	{
		if (_show == _ShowUIFlag[(int)_type])
			return false;

		switch (_type)
		{
			case UIType.Top:
				if (_show)
				{
					TopUI.GetComponent<Animation>().PlayQueued("UI_Top_Open");
				}
				else
				{
					TopUI.GetComponent<Animation>().PlayQueued("UI_Top_Closed");
				}
				break;
			case UIType.Down:
				if (_show)
				{
					DownUI.GetComponent<Animation>().PlayQueued("UI_Bottom_Open");
				}
				else
				{
					DownUI.GetComponent<Animation>().PlayQueued("UI_Bottom_Closed");
				}
				break;
			case UIType.Gem:
				if (_show)
				{
					GemUI.GetComponent<Animation>().PlayQueued("UI_Top_Open");
				}
				else
				{
					GemUI.GetComponent<Animation>().PlayQueued("UI_Top_Closed");
				}
				break;
			case UIType.PVP:
				if (_show)
				{
					PVPUI.GetComponent<Animation>().PlayQueued("UI_Top_Open");
				}
				else
				{
					PVPUI.GetComponent<Animation>().PlayQueued("UI_Top_Closed");
				}
				break;
		}

		// The flag changes only after a clip has been queued. It is the single record of each
		// part's visibility.
		_ShowUIFlag[(int)_type] = _show;
		return true;
	}
	/// <summary>
	/// Coroutine that switches HUD modes. It closes the old mode's top-type bar, waits 0.2 s, then
	/// opens or closes the parts of the new mode. Example: going from Ingame_Idle to PVP_VS with
	/// _open true first closes Top, then opens PVP; the Down call then finds the bottom bar already
	/// shown and plays nothing.
	/// </summary>
	public IEnumerator BM_SetUIMode(int _mode, bool _open)
	{

		if (bChangeUIMode)
			yield break;
		if (_mode == _CurrentUIMode && _open == _CurrentUIShow)
			yield break;
		bChangeUIMode = true;
		bool bCloseAni = false;
		// Runs only on a real mode change, and only the top, gem or PVP bar is closed here. A
		// bottom bar shared by both modes stays up.
		if (_CurrentUIMode != _mode)
		{
			switch (_CurrentUIMode)
			{
				case _UI_ModeState.Ingame_Idle:
					bCloseAni = ShowUI(UIType.Top, false);
					break;
				case _UI_ModeState.ItemInfo_Unshowng:
					bCloseAni = ShowUI(UIType.Gem, false);
					break;
				case _UI_ModeState.PVP_VS:
					bCloseAni = ShowUI(UIType.PVP, false);
					break;
			}
		}

		yield return new WaitForSeconds(0.2f);
		// The new mode is recorded before the open or close calls, so a call made after the 0.2 s
		// wait sees the target state.
		_CurrentUIMode = _mode;
		_CurrentUIShow = _open;

		if (_open)
		{
			switch ( _CurrentUIMode)
			{
				case _UI_ModeState.Ingame_Idle:
					ShowUI(UIType.Top, true);
					ShowUI(UIType.Down, true);
					break;
				case _UI_ModeState.ItemInfo_Unshowng:
					ShowUI(UIType.Gem, true);
					break;
				case _UI_ModeState.PVP_VS:
					ShowUI(UIType.PVP, true);
					ShowUI(UIType.Down, true);
					break;
			}
		}
		else
		{
			switch (_CurrentUIMode)
			{
				case _UI_ModeState.Ingame_Idle:
					ShowUI(UIType.Top, false);
					ShowUI(UIType.Down, false);
					break;
				case _UI_ModeState.ItemInfo_Unshowng:
					ShowUI(UIType.Gem, false);
					break;
				case _UI_ModeState.PVP_VS:
					ShowUI(UIType.PVP, false);
					ShowUI(UIType.Down, false);
					break;
			}
		}

		bChangeUIMode = false;
	}

	/// <summary>
	/// Shows or hides the dim overlay behind popups. iType 1 raises its panel to depth 9 and
	/// sorting order 25 so it covers the HUD, and closing with iType 1 only restores depth 6 and
	/// order 10 without fading. Closing with iType 0 fades the overlay out and deactivates it when
	/// the fade ends.
	/// </summary>
	public void OpenBgBlack(bool bplay, int iType = 0)
	{
		if (bplay)
		{
			goBgBlack.gameObject.SetActive(true);

			switch (iType)
			{
				case 0:
					break;
				case 1:
					goBgBlack.GetComponent<UIPanel>().depth = 9;
					goBgBlack.GetComponent<UIPanel>().sortingOrder = 25;
					break;
				default:
					break;
			}

			// Any deactivate callback left by an earlier close is removed first. Without this, the
			// finished fade-in would fire it and hide the overlay again.
			goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().onFinished.Clear();
			goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		}
		else
		{
			switch (iType)
			{
				case 0:
					goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();

					// The deactivate callback is added only if none is registered, so repeated
					// closes don't stack copies of it.
					if (goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().onFinished.Count < 1)
					{
						EventDelegate.Add(goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().onFinished,
							delegate
							{
								goBgBlack.GetComponent<UIPanel>().depth = 6;
								goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;
								goBgBlack.gameObject.SetActive(false);
							});
					}

					break;
				case 1:
					goBgBlack.GetComponent<UIPanel>().depth = 6;
					goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;

					// When iGameEnd is 2, closing the raised overlay also hides the idle top and
					// bottom bars.
					if (MonoSingleton<BM_cGameController>.Instance.iGameEnd == 2)
					{
						StartCoroutine(BM_SetUIMode(_UI_ModeState.Ingame_Idle, false));
					}

					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// True only on the frame the primary mouse button or a touch goes down. The popup coroutines
	/// poll it to let the player skip ahead.
	/// </summary>
	private bool bUIingameStartSkip
	{
		get { return Input.GetMouseButtonDown(0); }
	}

	// 스테이지 대화 창 (BM_cIngameTalk.BM_StartTalk): 준비 팝업 앞에 열리고, 끝나면 EndTalkEvent
	public BM_cIngameTalk cIngameTalk;

	/// <summary>
	/// Called when the stage talk closes. It starts the ready sequence and passes 1 and the
	/// COOKIE_BOSS brick type to Setting_StageKind on the game controller.
	/// </summary>
	public void EndTalkEvent()
	{
		StartCoroutine(TweenMissionInfoReady());
		MonoSingleton<BM_cGameController>.Instance.Setting_StageKind(1, (int)BM_eBrickType.COOKIE_BOSS);
	}

	private void OnEnable()
	{
		var uIRoot = GetComponent<UIRoot>();
		// Uses NGUI's ConstrainedOnMobiles scaling on this UI root each time it is enabled.
		uIRoot.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
	}

	/// <summary>
	/// Creates eight empty mission slots, fades the scene in, records the scene name, places the
	/// countdown popup's anchor, applies the UI resolution and localized titles, then hooks up the
	/// ad banner.
	/// </summary>
	private void Awake()
	{
		arrgoMissionSlotSet = new UnityEngine.GameObject[8];

		for (int i = 0; i < 8; ++i)
			arrgoMissionSlotSet[i] = null;

		arrv3MissionSlot = new UnityEngine.Vector3[8];
		MonoSingleton<BM_cSceneController>.Instance.ReverseFade();
		MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_InGame";

		// The Vector2 becomes a Vector3 with z at 0, so the anchor sits at (-620, -200, 0).
		goFiveLeftPopup.transform.Find("Anchor").localPosition = -620 * Vector2.right + -200 * Vector2.up;

		m_aiTempIdx = new int[4];

		bUiIngameResetClick = false;
		bUiIngameDropClick = false;

		goFiveLeftPopup.transform.Find("Anchor").localPosition = -620 * Vector2.right + -200 * Vector2.up;

		MonoSingleton<BM_cAppController>.Instance.BM_SetUIResolution();

		lbScoreTitle.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGNORMAL_SCORE);
		lbStageTitle.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGP_STAGE);

		// Requests a banner only if none is loaded yet. It places the top anchor for the current
		// state, then registers OnBannerShow so that later banner changes move the anchor too.
		if (!MonoSingleton<AdMobManager>.Instance._bannerLoaded)
			MonoSingleton<AdMobManager>.Instance.RequestBannerAd();
		OnBannerShow( MonoSingleton<AdMobManager>.Instance._bannerLoaded);
		MonoSingleton<AdMobManager>.Instance._OnBannerShowListener = OnBannerShow;	// 보여졌을때 위치 막 조절

	}

	/// <summary>
	/// Moves the top anchor down by the banner's height in UI units. The UI height is 720 times the
	/// long-to-short screen ratio. Example, 1080×1920 portrait: UI height 720·1920/1080 = 1280, a
	/// 150 px banner gives 150/1920·1280 = 100 units, and the anchor y becomes 640 − 100 = 540.
	/// </summary>
	void OnBannerShow(bool _show )
	{
		float fWidth = Mathf.Min(Screen.height, Screen.width);
		float fHeight = Mathf.Max(Screen.height, Screen.width);
		float fUIHeight = 720f * (fHeight / fWidth);
		float fAddspace;
		if (_show)
			fAddspace = MonoSingleton<AdMobManager>.Instance.Screen_Banner_Height();
		else
			fAddspace = 0;

		// Converts pixels to UI units by dividing by Screen.height. This matches the long side in
		// portrait.
		fAddspace = fAddspace / Screen.height *fUIHeight;

		Vector3 pos = TopAnchor.transform.localPosition;
		pos.y = fUIHeight * 0.5f - fAddspace;

		TopAnchor.transform.localPosition = pos;
	}

	/// <summary>
	/// In PVP, on screens whose long-to-short ratio is below 1.8 (16:9 gives about 1.78), the
	/// mission slot row is moved to y = 320.
	/// </summary>
	private void Start()
	{
		if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
		{
			float fWidth = Mathf.Min(Screen.height, Screen.width);
			float fHeight = Mathf.Max(Screen.height, Screen.width);
			if (fHeight / fWidth < 1.8)
			{
				Vector3 _v3 = trMissionSlot.transform.localPosition;
				_v3.y = 320;
				trMissionSlot.transform.localPosition = _v3;
			}
		}
	}

	/// <summary>
	/// Polls the controller's score each physics step and updates the label only when the value has
	/// changed.
	/// </summary>
	void FixedUpdate()
	{
		if (_OldScore != MonoSingleton<BM_cGameController>.Instance.m_iGameScore)
		{
			lbScore.strText = MonoSingleton<BM_cGameController>.Instance.m_iGameScore.ToString();
			_OldScore = MonoSingleton<BM_cGameController>.Instance.m_iGameScore;
		}
	}

	/// <summary>
	/// Builds a floating number object with its own UIPanel at sorting order 1, parented under the
	/// "Ingame_UI" child. iKind 0–3 picks the digit font, and any other kind keeps the move font.
	/// The sign is "+" only for positive values, so -30 shows "-30" and 0 shows "-0". The caller
	/// owns the returned object.
	/// </summary>
	public GameObject GoEffectNum(int iKind, int iValue, Color color, Vector3 v3StartPos, Vector3 v3Scale)
	{
		GameObject goInstantNum;
		BM_cUILabel._eNumFontType eFontType = BM_cUILabel._eNumFontType._eMOVE;
		switch (iKind)
		{
			case 0:
				eFontType = BM_cUILabel._eNumFontType._eMOVE;
				break;
			case 1:
				eFontType = BM_cUILabel._eNumFontType._eSCORE;
				break;
			case 2:
				eFontType = BM_cUILabel._eNumFontType.eNORMALNUM;
				break;
			case 3:
				eFontType = BM_cUILabel._eNumFontType.eCONTNUM;
				break;
		}

		goInstantNum = new GameObject("NumEff");
		var cPanel = goInstantNum.AddComponent<UIPanel>();
		cPanel.sortingOrder = 1;
		goInstantNum.layer = (int)BM_eLayer.UI;
		goInstantNum.transform.parent = gameObject.transform.Find("Ingame_UI");
		goInstantNum.transform.localScale = v3Scale;
		goInstantNum.transform.localPosition = v3StartPos;
		var setNumber = goInstantNum.AddComponent<BM_cUILabel>();
		setNumber.eFontType = eFontType;
		setNumber.iFontSize = 30;
		setNumber.cAtlas = lbCurMove.cAtlas;
		setNumber.eAlign = BM_cUILabel._eAlignMode._eCENTER;
		// 색 바꾸기
		for (int i = 0; i < goInstantNum.transform.childCount; i++)
		{
			goInstantNum.transform.GetChild(i).GetComponent<UISprite>().atlas = setNumber.cAtlas;
			goInstantNum.transform.GetChild(i).GetComponent<UISprite>().color = color;
		}

		StringBuilder strNum = new StringBuilder();
		if (iValue > 0)
		{
			strNum.Append("+");
		}
		else
		{
			strNum.Append("-");
		}

		strNum.Append(Math.Abs(iValue));
		setNumber.strText = strNum.ToString();

		return goInstantNum;
	}

	/// <summary>
	/// Negative counts are ignored. Counts of 100 or more are shrunk from scale 0.7 to 0.5 so three
	/// digits fit.
	/// </summary>
	public void BM_SetLbMoveCount(int iMoveCount)
	{
		if (iMoveCount < 0)
		{
			return;
		}

		if (iMoveCount < 100)
		{
			lbCurMove.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		}
		else
		{
			lbCurMove.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		}


		lbCurMove.strText = iMoveCount.ToString();
	}

	public void OpenItemBuyPopup(int iItemIndex)
	{
		bOpenItemPopup = true;
		goItemPopup.SetActive(true);
		goItemPopup.GetComponent<BM_cItemBuyBox>().Init(iItemIndex);
	}

	/// <summary>
	/// Does nothing while the mission-ready popup is visible. The button's name picks the item:
	/// "One" is index 0 and "Cross" is index 1. Play resumes only if the player still owns at least
	/// one of that item. Any other name only plays the press clip.
	/// </summary>
	public void OpenItempPopup(UnityEngine.GameObject goItemBtn = null)
	{
		if (goMissionReady.activeInHierarchy) return;

		switch (goItemBtn.name)
		{
			case "One":
				MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(0, goItemBtn.transform.position);
				v3ItemOne = goItemBtn.transform.position;
				if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem > 0)
				{
					MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
				}

				break;

			case "Cross":
				MonoSingleton<BM_cGameController>.Instance.BM_BtnItem(1, goItemBtn.transform.position);
				v3ItemCross = goItemBtn.transform.position;
				if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem > 0)
				{
					MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
				}

				break;
		}

		goItemBtn.GetComponent<Animation>().Play("Button_item");
	}

	/// <summary>
	/// Counts below 1 show "+" to invite a purchase. Index 2 has no label, and index 3 is the stage
	/// shuffle item.
	/// </summary>
	public void SetItemCount(int iItemIndex, int iItemCount)
	{
		bool bNoItem = false;
		if (iItemCount < 1)
		{
			bNoItem = true;
		}

		switch (iItemIndex)
		{
			case 0:
				if (bNoItem)
				{
					lbItemOne.strText = "+";
				}
				else
				{
					lbItemOne.strText = iItemCount.ToString();
				}

				break;

			case 1:
				if (bNoItem)
				{
					lbItemCross.strText = "+";
				}
				else
				{
					lbItemCross.strText = iItemCount.ToString();
				}

				break;

			case 2:
				break;

			case 3:
				if (bNoItem)
				{
					lbItemStageShuffle.strText = "+";
				}
				else
				{
					lbItemStageShuffle.strText = iItemCount.ToString();
				}

				break;
		}
	}

	/// <summary>
	/// idxSprite is 1-based here because of the -1 offset, so it must be at least 1. The new object
	/// is parented under trIngameEvent at its origin with unit scale.
	/// </summary>
	public GameObject CreateMissionObject(int idxSprite)
	{
		GameObject goNew = Instantiate(goMissionObject);
		var ui2d = goNew.GetComponent<UI2DSprite>();
		ui2d.sprite2D = MonoSingleton<BM_cGameController>.Instance.m_asprCookies[idxSprite - 1];
		ui2d.MakePixelPerfect();


		goNew.transform.parent = trIngameEvent;
		goNew.transform.localScale = new Vector3(1f, 1f, 1f);
		goNew.transform.localPosition = Vector3.zero;

		return goNew;
	}

	/// <summary>
	/// Spawns a flying mission icon and returns its target slot position through worldPosition. In
	/// PVP it first calls BattleManager.Instant.ProcessStage. The sprite index is 0-based here and
	/// comes from the cookie or block table.
	/// </summary>
	public GameObject TransformMissionObject(out Vector3 worldPosition, int idxSprite, int iGridIndex, bool bCookieSprite = false, bool _uncheck = false)
	{
		if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
			BattleManager.Instant.ProcessStage();

		GameObject goNew = Instantiate(goMissionObject);
		var ui2d = goNew.GetComponent<UI2DSprite>();

		if (bCookieSprite)
		{
			ui2d.sprite2D = MonoSingleton<BM_cGameController>.Instance.m_asprCookies[idxSprite];
		}
		else
		{
			ui2d.sprite2D = MonoSingleton<BM_cGameController>.Instance.m_asprBlocks[idxSprite];
		}

		ui2d.MakePixelPerfect();

		goNew.transform.parent = trIngameEvent;
		goNew.transform.localScale = new Vector3(1f, 1f, 1f);
		goNew.transform.localPosition = Vector3.zero;

		// Default target is slot iGridIndex, which must be non-null. When _uncheck is false, the
		// loop below replaces it with the first unclaimed slot.
		worldPosition = arrgoMissionSlotSet[iGridIndex].transform.position;

		if (!_uncheck)
		{
			// Example: names "0_checked", "1", "2" give slot 1's position and rename it
			// "1_checked". If every slot is claimed, the iGridIndex position stays. The loop walks
			// the array by trMissionSlot's child count.
			for (int iChildNum = 0; iChildNum < trMissionSlot.GetChildCount(); ++iChildNum)
			{
				if (arrgoMissionSlotSet[iChildNum].name.Contains("_checked"))
					continue;

				arrgoMissionSlotSet[iChildNum].name += "_checked";
				worldPosition = arrgoMissionSlotSet[iChildNum].transform.position;
				break;
			}
		}

		return goNew;
	}

	/// <summary>
	/// Marks one finished mission slot. It scans only the first childCount − iCount slots and picks
	/// the first whose inner sprite is not yet "Ingame_sun_04". It plays the mission clip and a
	/// sound on that slot, swaps the sprite, attaches the stand clip, and stops. Example: 5 slots
	/// and iCount 2 check slots 0–2; if 0 and 1 are already done, slot 2 is marked.
	/// </summary>
	public void BM_SetCountNum(int iMissionIndex, int iCount)
	{
		for (int iChildNum = 0; iChildNum < trMissionSlot.GetChildCount() - iCount; ++iChildNum)
		{
			if (arrgoMissionSlotSet[iChildNum].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UISprite>()
				    .spriteName != "Ingame_sun_04")
			{
				arrgoMissionSlotSet[iChildNum].transform.GetChild(0).gameObject
					.GetComponent<UnityEngine.Animation>()
					.Play(MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name);

                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eSURPRISE_COOKIE);

				UnityEngine.Transform _trCheck = arrgoMissionSlotSet[iChildNum].transform.GetChild(0).GetChild(0).GetChild(0);
				UISprite uChange = _trCheck.GetComponent<UISprite>();
				uChange.spriteName = "Ingame_sun_04";
				uChange.MakePixelPerfect();

				var _ani = arrgoMissionSlotSet[iChildNum].transform.GetChild(0).GetChild(0).gameObject.AddComponent<UnityEngine.Animation>();

				_ani.AddClip(_MissionStandClip, _MissionStandClip.name);
				_ani.playAutomatically = false;
				_ani.Play(_MissionStandClip.name);

				break;
			}
		}
	}

	/// <summary>
	/// Creates slot iIndex from the goMissionType prefab under trMissionSlot, scaled evenly by
	/// _cellsize. Its first child gets the controller's mission clip with autoplay off. The slot
	/// stays inactive until InvokeSetMissionPos.
	/// </summary>
	private void BM_CreateMissionObj(int iIndex, string strSpriteName, float _cellsize)
	{
		arrgoMissionSlotSet[iIndex] = Instantiate(goMissionType);
		arrgoMissionSlotSet[iIndex].name = iIndex.ToString();
		arrgoMissionSlotSet[iIndex].transform.parent = trMissionSlot;
		Vector3 v3Temp;
		v3Temp.x = _cellsize;
		v3Temp.y = _cellsize;
		v3Temp.z = _cellsize;
		arrgoMissionSlotSet[iIndex].transform.localScale = v3Temp;

		GameObject goChild = arrgoMissionSlotSet[iIndex].transform.GetChild(0).gameObject;
		var ani = goChild.AddComponent<UnityEngine.Animation>();

		ani.AddClip(MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip,
			MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name);

		ani.playAutomatically = false;

		arrgoMissionSlotSet[iIndex].SetActive(false);
	}

	//스폰됬던 미션 아이템 없애기
	private void ClearMissionItem(GameObject[] ar_goMission)
	{
		for (int i = 0; i < trMissionSlot.childCount; ++i)
		{
			if (trMissionSlot.GetChild(i).gameObject != null)
				NGUITools.DestroyImmediate(trMissionSlot.GetChild(i).gameObject);

			if (i < ar_goMission.Length)
				ar_goMission[i] = null;
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, but the array entries are nulled at once, so
	/// later loops skip them.
	/// </summary>
	public void ClearMissionImage()
	{
		for (int i = 0; i < arrgoMissionSlotSet.Length; ++i)
		{
			if (arrgoMissionSlotSet[i] != null)
			{
				Destroy(arrgoMissionSlotSet[i]);
				arrgoMissionSlotSet[i] = null;
			}
		}
	}

	/// <summary>
	/// Builds the mission slot row for mission kinds 2, 3, 5 and 8. Kind 0 builds no slots. The
	/// number of slots is the sum of the controller's m_aiCurMissionCnt.
	/// </summary>
	public void SetMissionImage()
	{
		string[] strSprite = new string[iMaxMissionObjNum];
		int[] iRequireAmount = new int[iMaxMissionObjNum];
		int iIndex = 0;

		sGameManager = MonoSingleton<BM_cGameController>.Instance.m_sGameManager;

		switch (sGameManager.iMissionKind)
		{
			case 0:
				break;

			case 2: //쿠키 종류별 몇개 모으기
			case 3: //같은 종류 줄 맞추기
			case 5: //해당 블럭 몇개 깨기
			case 8:
				iIndex = 0;
				iRequireAmount[0] = sGameManager.iNum4 % 10;
				int ancCellSize = 168;
				int iTotalMissionCnt = 0;
				for (int iCount = 0; iCount < MonoSingleton<BM_cGameController>.Instance.m_aiCurMissionCnt.Length; ++iCount)
				{
					iTotalMissionCnt += MonoSingleton<BM_cGameController>.Instance.m_aiCurMissionCnt[iCount];
				}

				// Outside PVP the scale shrinks from 0.8 toward 0.5 as the slot count reaches 8,
				// and Lerp clamps beyond that. Example: 4 slots give t 0.5, scale 0.65, and
				// cellWidth (int)(168·0.65) = 109.
				float _scale;
				if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
					_scale = 0.5f;
				else
					_scale = Mathf.Lerp(0.8f, 0.5f, iTotalMissionCnt / 8f);
				for (int i = 0; i < iTotalMissionCnt; ++i)
				{
					BM_CreateMissionObj(iIndex++, "4B_004", _scale);
				}
				var cGrid = trMissionSlot.GetComponent<UIGrid>();
				cGrid.cellWidth = (int)(ancCellSize * _scale);
				cGrid.Reposition();
				break;
		}

		// The grid is enabled for every kind. Slot positions are read 0.01 s later in
		// InvokeSetMissionPos, not in this call.
		trMissionSlot.GetComponent<UIGrid>().enabled = true;
		Invoke("InvokeSetMissionPos", 0.01f);
	}

	/// <summary>
	/// Activates each existing slot, stores a point for it, and starts the controller's start fly
	/// effect toward its integer-truncated x and y.
	/// </summary>
	void InvokeSetMissionPos()
	{
		for (int i = 0; i < arrgoMissionSlotSet.Length; ++i)
		{
			if (arrgoMissionSlotSet[i] == null)
				continue;
			arrgoMissionSlotSet[i].SetActive(true);
			arrv3MissionSlot[i] = trIngameEvent.TransformPoint(arrgoMissionSlotSet[i].transform.position);
			StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf((int)BM_eRESIG.eGAMESTARTFLY,
				null, -1, -1, (int)arrv3MissionSlot[i].x, (int)arrv3MissionSlot[i].y));
		}
	}

	/// <summary>
	/// Both parameters are ignored. Only the score gauge is refreshed, from the controller's
	/// current score.
	/// </summary>
	public void BM_FillGage(float fCurTimeValue = -1, float fMaxTimeValue = 0)
	{
		BM_FillGage_Score(MonoSingleton<BM_cGameController>.Instance.m_iGameScore, cMoveScoreGauge);
	}

	/// <summary>
	/// Fill is the plain ratio. Example: 30 of 60 gives 0.5.
	/// </summary>
	public void BM_ReduceGage_Time(float curValue, float MaxValue)
	{
		cTimeGauge.fillAmount = curValue / MaxValue;
	}

	public bool[] arbOnStar = new bool[3];

	/// <summary>
	/// Sets the score gauge to score ÷ iMaxScore (a float division) and lights each star whose rank
	/// percentage has been passed. arbOnStar keeps each star to one lighting per stage. Example:
	/// max 10000, ranks 30/60/90, score 6500 give fill 0.65, so stars 0 and 1 light and
	/// iGetStarCount becomes 2. The test is strictly greater, so exactly 0.60 does not light star
	/// 1. Nothing is counted while the gauge is inactive.
	/// </summary>
	private void BM_FillGage_Score(int curValue, UISprite sprScoreGauge)
	{
		if (!sprScoreGauge.gameObject.activeInHierarchy)
			return;

		float maxValue = MonoSingleton<BM_cGameController>.Instance.m_sGameManager.iMaxScore;
		sprScoreGauge.fillAmount = curValue / maxValue;


		if (sprScoreGauge.fillAmount > MonoSingleton<BM_cGameController>.Instance.m_sGameManager.iRank1 * 0.01f &&
			!arbOnStar[0])
		{
			if (arbOnStar[0])
				return;
			arbOnStar[0] = true;
			SwitchStar(0);
			iGetStarCount++;
		}

		if (sprScoreGauge.fillAmount > MonoSingleton<BM_cGameController>.Instance.m_sGameManager.iRank2 * 0.01f &&
			!arbOnStar[1])
		{
			if (arbOnStar[1])
				return;
			arbOnStar[1] = true;
			SwitchStar(1);
			iGetStarCount++;
		}

		if (sprScoreGauge.fillAmount > MonoSingleton<BM_cGameController>.Instance.m_sGameManager.iRank3 * 0.01f &&
			!arbOnStar[2])
		{
			if (arbOnStar[2])
				return;
			arbOnStar[2] = true;
			SwitchStar(2);
			iGetStarCount++;
		}
	}

	/// <summary>
	/// Activates the star if needed, switches it to the lit sprite, and plays its clip and the star
	/// sound.
	/// </summary>
	private void SwitchStar(int iStarIndex)
	{
		if (!arGoScoreStar[iStarIndex].activeInHierarchy)
		{
			arGoScoreStar[iStarIndex].SetActive(true);
		}

		arGoScoreStar[iStarIndex].GetComponent<UISprite>().spriteName = strOnStarSpriteName;
		arGoScoreStar[iStarIndex].GetComponent<UnityEngine.Animation>().Play("Score_Star");
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eSTAR);
	}

	/// <summary>
	/// Loads the popup clips from Resources and adds an Animation to each popup and balloon,
	/// registering clips under their own names. Autoplay is turned off so the windows stay still
	/// when activated. The fail and success windows share the bottom open and close clips.
	/// </summary>
	private void LoadAnimationClips()
	{
		clBottomOpen = Resources.Load<AnimationClip>("AnimationClip/stage_open");
		clBottomOff = Resources.Load<AnimationClip>("AnimationClip/stage_closed");
		clBottomAddOpen = Resources.Load<AnimationClip>("AnimationClip/stage_1_open");
		clBottomAddOff = Resources.Load<AnimationClip>("AnimationClip/stage_1_closed");
		clBaloonOpen = Resources.Load<AnimationClip>("AnimationClip/InGame_Baloon_Open");
		clBaloonOff = Resources.Load<AnimationClip>("AnimationClip/InGame_Baloon_closed");
		clCharPopupOpen = Resources.Load<AnimationClip>("AnimationClip/InGame_cha_open");
		clCharPopupOff = Resources.Load<AnimationClip>("AnimationClip/InGame_cha_closed");
		clSucFailCharPopupOpen = Resources.Load<AnimationClip>("AnimationClip/InGame_Success_2");
		clSucFailCharPopupOff = Resources.Load<AnimationClip>("AnimationClip/InGame_Success_1");
		var animWnd = goMissionReady.AddComponent<UnityEngine.Animation>();
		animWnd.AddClip(clCharPopupOpen, clCharPopupOpen.name);
		animWnd.AddClip(clCharPopupOff, clCharPopupOff.name);
		var animBaloonWnd =
			goMissionReady.transform.Find("Mission_Pop_Baloon_01").gameObject.AddComponent<UnityEngine.Animation>();
		animBaloonWnd.AddClip(clBaloonOpen, clBaloonOpen.name);
		animBaloonWnd.AddClip(clBaloonOff, clBaloonOff.name);
		var animSettingWnd = goSetting.AddComponent<UnityEngine.Animation>();
		animSettingWnd.AddClip(clBottomOpen, clBottomOpen.name);
		animSettingWnd.AddClip(clBottomOff, clBottomOff.name);
		animSettingWnd.playAutomatically = false;
		var animSuccess = goMissionSuccess.AddComponent<UnityEngine.Animation>();
		animSuccess.AddClip(clSucFailCharPopupOpen, clSucFailCharPopupOpen.name);
		animSuccess.AddClip(clSucFailCharPopupOff, clSucFailCharPopupOff.name);
		var animSuccessBaloon = goMissionSuccess.transform.Find("Mission_Pop_Baloon_01")
			.gameObject.AddComponent<UnityEngine.Animation>();
		animSuccessBaloon.AddClip(clBaloonOpen, clBaloonOpen.name);
		animSuccessBaloon.AddClip(clBaloonOff, clBaloonOff.name);
		var animResult = goStageSuccess.AddComponent<UnityEngine.Animation>();
		var animResultFail = goStageFail.AddComponent<UnityEngine.Animation>();
		animResult.AddClip(clBottomOpen, clBottomOpen.name);
		animResult.AddClip(clBottomOff, clBottomOff.name);
		animResultFail.AddClip(clBottomOpen, clBottomOpen.name);
		animResultFail.AddClip(clBottomOff, clBottomOff.name);
		animWnd.playAutomatically = false;
		animBaloonWnd.playAutomatically = false;
		animSuccess.playAutomatically = false;
		animSuccessBaloon.playAutomatically = false;
		animResult.playAutomatically = false;
		animResultFail.playAutomatically = false;
	}

	/// <summary>
	/// Records the in-game stage as the selected stage before preparing the popups. Winpopup and
	/// BM_IngameGoNextStage rely on that value.
	/// </summary>
	public void SetPopup()
	{
		MonoSingleton<BM_cAppController>.Instance.iSelStageNum = MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum;
		SetPopupText();
	}

	/// <summary>
	/// Loads the clips, fills the stage and mission texts, resets the star flags and count, syncs
	/// the music and sound toggles with the saved config, re-centres every popup, and hides them
	/// all.
	/// </summary>
	private void SetPopupText()
	{
		LoadAnimationClips();
		// Stage numbers are stored 0-based and shown 1-based.
		string strStageNum =
			$"{MonoSingleton<BM_cAppController>.Instance.GetLangString((int) BM_eLangIndex.eLANGP_STAGE)} {MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1}";
		string strMissionType;
		// Kinds other than 0, 2, 5 and 8, such as 3, fall through to the row-check text.
		switch (MonoSingleton<BM_cGameController>.Instance.m_iMissionKind)
		{
			case 0:
				strMissionType = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGN_MT_SCORE);
				break;
			case 2:
				strMissionType = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGN_MT_GET_COOKIE);
				break;
			case 5:
				strMissionType = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGN_MT_DESTROY_COOKIE);
				break;
			case 8:
				strMissionType = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGN_MT_BOMB);
				break;
			default:
				strMissionType = MonoSingleton<BM_cAppController>.Instance.GetLangString((int)BM_eLangIndex.eLANGN_MT_ROWCHECK);
				break;
		}

		goMissionReady.transform.Find("Mission_Pop_Baloon_01/LB_Stage_Number").GetComponent<UILabel>().text =
			strStageNum;
		goMissionReady.transform.Find("Mission_Pop_Baloon_01/LB_Mission_Discription")
			.GetComponent<UILabel>().text = strMissionType;
		goStageSuccess.transform.Find("Popup_BG/StageInfo_Title_Back/LB_Title_Stage_Number").GetComponent<UILabel>().text =
			(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1).ToString();
		arbOnStar[0] = false;
		arbOnStar[1] = false;
		arbOnStar[2] = false;
		var goToggleMusic = goSetting.transform.Find("Togle_Music").gameObject;
		var goToggleSound = goSetting.transform.Find("Togle_Sound").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic,
			ref goToggleMusic);
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound, ref goToggleSound);
		goMissionReady.transform.localPosition = Vector3.zero;
		goMissionSuccess.transform.localPosition = Vector3.zero;
		goStageSuccess.transform.localPosition = Vector3.zero;
		goStageFail.transform.localPosition = Vector3.zero;
		goSetting.transform.localPosition = Vector3.zero;
		goMissionReady.SetActive(false);
		goMissionSuccess.SetActive(false);
		goStageSuccess.SetActive(false);
		goStageFail.SetActive(false);
		goSetting.SetActive(false);
		iGetStarCount = 0;
	}

	public void BM_CallCountdownPopup()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eCOUNTDOWN);
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eREADY);
		StartCoroutine(CallCountdownPopup());
	}

	/// <summary>
	/// Shows the countdown popup, holds it for the open clip's length plus 1 s, plays the close
	/// clip, then deactivates the popup once that clip ends.
	/// </summary>
	public IEnumerator CallCountdownPopup()
	{
		goFiveLeftPopup.gameObject.SetActive(true);
		var trAnimObject = goFiveLeftPopup.transform.Find("Anchor/AnimObject");
		var animObj = trAnimObject.GetComponent<UnityEngine.Animation>();
		animObj.Play("InGame_count_open");
		yield return new WaitForSeconds(animObj["InGame_count_open"].clip.length + 1f);
		animObj.Play("InGame_count_closed");
		yield return new WaitForSeconds(animObj["InGame_count_closed"].clip.length);
		goFiveLeftPopup.SetActive(false);
	}

	/// <summary>
	/// Ready sequence before play. In PVP there is no window: buttons lock, the stars are placed,
	/// play stops, the start effect runs, the first mission adds a 3-2-1 countdown, and after
	/// POPUPSHOWTIME the game starts and the slots are built 1 s later. Otherwise the character
	/// popup opens, then the balloon, and both paths end in BM_MissionReadyFnCombine.
	/// </summary>
	public IEnumerator TweenMissionInfoReady()
	{
		if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
		{
			bButtonPlay = false;
			InitStarScore(73.0f);
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
			MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
			yield return null;

			// The last argument is 4 on the first mission and 0 afterwards.
			StartCoroutine(MonoSingleton<BM_cGameController>.Instance.BM_CoStartInGameEf((int)BM_eRESIG.eWNDSTART, null, 0, 0, 372, -620, 0f, 1, 1, _FirstMission ? 4 : 0));

			if( _FirstMission)
			{
				yield return new WaitForSeconds(1f);
				_FirstMission = false;

				var _tween = _CounterLabel.GetComponent<DOTweenAnimation>();
				_CounterLabel.gameObject.SetActive(true);
				_CounterLabel.text = "3";
				// DORestart replays the label's DOTween from the start for each digit. Each digit
				// holds for 1 s.
				_tween.DORestart();
				yield return new WaitForSeconds(1f);

				_CounterLabel.text = "2";
				_tween.DORestart();
				yield return new WaitForSeconds(1f);

				_CounterLabel.text = "1";
				_tween.DORestart();
				yield return new WaitForSeconds(1f);
				_CounterLabel.gameObject.SetActive(false);
			}
			
			yield return new WaitForSeconds(POPUPSHOWTIME);
			MonoSingleton<BM_cGameController>.Instance.m_bPlayStartDontTouch = false;
			MonoSingleton<BM_cGameController>.Instance.BM_StartGameFReadyPopup();
			bButtonPlay = true;
			Invoke("SetMissionImage", 1f);
		}
		else
		{
			bButtonPlay = false;

			goMissionReady.SetActive(true);
			var baloon = goMissionReady.transform.Find("Mission_Pop_Baloon_01").gameObject;
			// The balloon stays hidden until the character popup's open clip has finished.
			baloon.SetActive(false);

			InitStarScore(73.0f);
			MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
			MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
			goMissionReady.GetComponent<UnityEngine.Animation>().Play(clCharPopupOpen.name);
			yield return new WaitForSeconds(clCharPopupOpen.length);
			baloon.SetActive(true);
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eSKILL_ADD);
			var animBaloon = baloon.GetComponent<UnityEngine.Animation>();
			animBaloon.Play(clBaloonOpen.name);
			float fTime = 0f;
			// Holds the balloon for its open length plus POPUPSHOWTIME. A 0.5 s clip auto-closes
			// after 2.0 s. A tap skips ahead only once the open clip has stopped.
			while (fTime < clBaloonOpen.length + POPUPSHOWTIME)
			{
				if (bUIingameStartSkip && !animBaloon.IsPlaying(clBaloonOpen.name))
				{
					StartCoroutine(BM_MissionReadyFnCombine(baloon));
					yield break;
				}

				fTime += Time.deltaTime;
				yield return null;
			}

			StartCoroutine(BM_MissionReadyFnCombine(baloon));
		}
	}

	/// <summary>
	/// Closes the balloon, then the character popup, waiting each clip's length. It then lifts the
	/// touch lock, starts the game, and builds the mission slots after two frames' worth of time.
	/// </summary>
	private IEnumerator BM_MissionReadyFnCombine(GameObject baloon)
	{
		var animBaloon = baloon.GetComponent<UnityEngine.Animation>();
		animBaloon.Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		baloon.SetActive(false);
		goMissionReady.GetComponent<UnityEngine.Animation>().Play(clCharPopupOff.name);
		yield return new WaitForSeconds(clCharPopupOff.length);
		MonoSingleton<BM_cGameController>.Instance.m_bPlayStartDontTouch = false;
		MonoSingleton<BM_cGameController>.Instance.BM_StartGameFReadyPopup();
		goMissionReady.SetActive(false);
		bButtonPlay = true;
		Invoke("SetMissionImage", Time.deltaTime * 2);
		yield return new WaitForSeconds(Time.deltaTime * 2);
	}

	/// <summary>
	/// Places each star at the gauge width times its rank percentage. Example: width 400 and iRank2
	/// 60 put star 1 at x = 240. The fDistance argument is not read.
	/// </summary>
	private void InitStarScore(float fDistance)
	{
		sGameManager = MonoSingleton<BM_cGameController>.Instance.m_sGameManager;

		Vector3 _v3 = Vector3.zero;
		for (var i = 0; i < arGoScoreStar.Length; ++i)
		{
			arGoScoreStar[i].SetActive(true);
			switch (i)
			{
				case 0:
					_v3 = arGoScoreStar[i].transform.localPosition;
					_v3.x = cMoveScoreGauge.width * (sGameManager.iRank1 * 0.01f);
					arGoScoreStar[i].transform.localPosition = _v3;
					break;
				case 1:
					_v3 = arGoScoreStar[i].transform.localPosition;
					_v3.x = cMoveScoreGauge.width * (sGameManager.iRank2 * 0.01f);
					arGoScoreStar[i].transform.localPosition = _v3;
					break;
				case 2:
					_v3 = arGoScoreStar[i].transform.localPosition;
					_v3.x = cMoveScoreGauge.width * (sGameManager.iRank3 * 0.01f);
					arGoScoreStar[i].transform.localPosition = _v3;
					break;
			}
		}
	}

	private void CheckTouchNetDelay()
	{
	}

	/// <summary>
	/// Paid continue. It brings the idle HUD back and closes the fail window; after the close clip
	/// it resumes play, clears iGameEnd and iLoseProCnt, and adds five moves.
	/// </summary>
	public IEnumerator ContinueFiveMove()
	{
		StartCoroutine(BM_SetUIMode(_UI_ModeState.Ingame_Idle, true));
		goStageFail.GetComponent<UnityEngine.Animation>().Play(clBottomOff.name);
		yield return new WaitForSeconds(clBottomOff.length);

		MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 0;
		MonoSingleton<BM_cGameController>.Instance.iLoseProCnt = 0;
		MonoSingleton<BM_cGameController>.Instance.m_iMoveCnt += 5;
		lbCurMove.strText = MonoSingleton<BM_cGameController>.Instance.m_iMoveCnt.ToString();

		// Depth and order are reset here because the iType-0 close below restores them only when
		// its fade finishes.
		goBgBlack.GetComponent<UIPanel>().depth = 6;
		goBgBlack.GetComponent<UIPanel>().sortingOrder = 10;

		OpenBgBlack(false);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		goStageFail.SetActive(false);
	}

	/// <summary>
	/// Ignores presses while the press clip plays. It stops the looping arrow clip, then queues the
	/// press clip and the arrow clip so the arrow resumes afterwards.
	/// </summary>
	public void Btn_RecommendResultWnd(GameObject goRecomBtn)
	{
		if (goRecomBtn.GetComponent<Animation>().IsPlaying("Button_Ani"))
			return;

		goRecomBtn.GetComponent<Animation>().Stop("Cha_select_arrow"); // 선택의 보라 드는 Animation 제거
		goRecomBtn.GetComponent<Animation>().PlayQueued("Button_Ani"); // 결과창 누르는 Animation 재생
		goRecomBtn.GetComponent<Animation>().PlayQueued("Cha_select_arrow"); // 선택의 보라 드는 Animation 재생
	}

	public GameObject _PVPUIPrefab;
	public Transform _PopupGroup;
	/// <summary>
	/// PVP win. It dims the screen, sets iGameEnd to 1, stops play, and after 0.5 s spawns the PVP
	/// match UI under _PopupGroup and opens it in its in-game form.
	/// </summary>
	public IEnumerator PVPWinPopup()
	{
		OpenBgBlack(true);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eWIN);
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 1;
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		yield return new WaitForSeconds(0.5f);

		GameObject goPVPUI = UnityEngine.Object.Instantiate(_PVPUIPrefab, _PopupGroup);
		var cPVPMatch = goPVPUI.GetComponent<UI_Lobby_PVPMatch>();
		cPVPMatch.OpenInGame();
	}

	/// <summary>
	/// Surrender or loss. It dims the screen, switches the HUD to the gem bar, plays three sounds
	/// with their timing values, opens the fail window, and sets iGameEnd to 2. m_bWinPopEnd turns
	/// true after clBottomAddOpen's length.
	/// </summary>
	public IEnumerator TweenMissionInfoSurrenderGame()
	{
		OpenBgBlack(true);
		StartCoroutine(BM_SetUIMode(_UI_ModeState.ItemInfo_Unshowng, true));

		m_bWinPopEnd = false;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eHEART, 0.3f);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eOUT_HEART, 0.85f);		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eLOSE, 1.4f);

		if (!goBgBlack.activeInHierarchy)
		{
			OpenBgBlack(true);
		}
		goStageFail.SetActive(true);
		goStageFail.GetComponent<UnityEngine.Animation>().Play(clBottomOpen.name);
		// iGameEnd 2 makes CallPopup pick the fail window, and makes an iType-1 close of the
		// overlay hide the idle bars.
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 2;

		goStageFail.GetComponent<UIPanel>().SetDirty();

		yield return new WaitForSeconds(clBottomAddOpen.length);

		m_bWinPopEnd = true;
	}

	/// <summary>
	/// Mission clear. It sets iGameEnd to 1, stops play, and shows the character popup, then the
	/// balloon. A tap after the balloon has opened closes everything early; otherwise the balloon
	/// holds for its open length plus 0.75 s, then another 0.75 s. Both paths hide the window, fade
	/// the overlay out, and call SetStartCombo.
	/// </summary>
	public IEnumerator TweenMissionSuccess()
	{
		OpenBgBlack(true);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eWIN);
		MonoSingleton<BM_cGameController>.Instance.iGameEnd = 1;
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		goMissionSuccess.SetActive(true);
		goMissionSuccess.transform.Find("Mission_Pop_Baloon_01").gameObject.SetActive(false);
		var animMission = goMissionSuccess.GetComponent<UnityEngine.Animation>();
		animMission.Play(clSucFailCharPopupOpen.name);
		yield return new WaitForSeconds(clSucFailCharPopupOpen.length);
		goMissionSuccess.transform.Find("Mission_Pop_Baloon_01").gameObject.SetActive(true);
		var animMissionBaloon = goMissionSuccess.transform.Find("Mission_Pop_Baloon_01")
			.GetComponent<UnityEngine.Animation>();
		animMissionBaloon.Play(clBaloonOpen.name);
		float fValue = 0f;
		while (fValue < clBaloonOpen.length + 0.75f)
		{
			fValue += Time.deltaTime;
			if (bUIingameStartSkip && !animMissionBaloon.IsPlaying(clBaloonOpen.name))
			{
				animMissionBaloon.Play(clBaloonOff.name);
				yield return new WaitForSeconds(clBaloonOff.length);
				animMission.Play(clSucFailCharPopupOff.name);
				OpenBgBlack(false);
				// On skip, the wait covers whichever is longer, the character close clip or the
				// overlay fade.
				yield return new WaitForSeconds(Mathf.Max(clSucFailCharPopupOff.length,
					goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().duration));
				goMissionSuccess.SetActive(false);
				SetStartCombo();
				yield break;
			}

			yield return null;
		}

		yield return new WaitForSeconds(0.75f);
		animMissionBaloon.Play(clBaloonOff.name);
		yield return new WaitForSeconds(clBaloonOff.length);
		animMission.Play(clSucFailCharPopupOff.name);
		yield return new WaitForSeconds(clSucFailCharPopupOff.length);
		goMissionSuccess.SetActive(false);
		OpenBgBlack(false);
		yield return new WaitForSeconds(goBgBlack.transform.GetChild(0).GetComponent<TweenAlpha>().duration);
		SetStartCombo();
	}

	/// <summary>
	/// Flags the combo start and asks the controller to wait for game end 0.5 s later, through
	/// Invoke_WaitGameEnd.
	/// </summary>
	private void SetStartCombo()
	{
		bStartCombo = true;
		Invoke("Invoke_WaitGameEnd",0.500f);
	}

	void Invoke_WaitGameEnd()
	{
			MonoSingleton<BM_cGameController>.Instance.Invoke_WaitGameEnd2();
	}

	/// <summary>
	/// Plays the heart, fail and clear sounds with their timing values, then lets CallPopup choose
	/// the result window from iGameEnd.
	/// </summary>
	public void TweenMissionSucResult()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eHEART, 0.3f);
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eFAIL, 0.5f);		
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eCLEAR, 1.7f);
	
		CallPopup();
	}

	// 결과창 스코어 트위닝 + 축하 팡파레 등 위해..
	IEnumerator Winpopup(GameObject goPopupObj)
	{
		// Result sequence. It saves a better score and star count, reports progress, lights the
		// earned stars, counts the score up, and grants first-clear gems. goPopupObj is the window
		// CallPopup picked. Many texts and effects are taken from goStageSuccess whichever window
		// was chosen.
		MonoSingleton<BM_cAppController>.Instance.is_clear_nowstage = true;

		m_bWinPopEnd = false;
		var _sUserInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo;
		int iStageNum = MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum;
		UISprite[] arcTempStar = goStageSuccess.transform.Find("Popup_BG/StageInfo_Star").GetComponentsInChildren<UISprite>(true);
		// Each star slot gets a hidden particle child, lit later one per earned star.
		GameObject goParticle = Resources.Load<GameObject>("Prefab/StarOn");
		GameObject[] agoStarOn = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			agoStarOn[i] = Instantiate(goParticle);
			agoStarOn[i].transform.parent = arcTempStar[i].transform;
			agoStarOn[i].transform.localScale = Vector3.one;
			agoStarOn[i].transform.localPosition = Vector3.zero;
			agoStarOn[i].SetActive(false);
		}
		int iPosOpto = 0;
		int iAddScore = 0;

		// The saved score is overwritten only when this run scored higher.
		var iCurScore = _sUserInfo.ArrsStageProgress[iStageNum].iGetScore;

		if (iCurScore < MonoSingleton<BM_cGameController>.Instance.m_iGameScore + iAddScore)
		{
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStageNum].iGetScore =
				MonoSingleton<BM_cGameController>.Instance.m_iGameScore + iAddScore;
		}

		goPopupObj.SetActive(true);
		var goNewRecord =  goStageSuccess.transform.Find("Popup_BG/StageInfo_TeamInfo_Back/StageInfo_MissionScore/StageInfo_NewRecord").gameObject;

		OpenBgBlack(true);
		bScoreShowSkip = true;
		int iGetSpring = 0;          
		var lbScoreText = goStageSuccess.transform.Find("Popup_BG/StageInfo_TeamInfo_Back/StageInfo_MissionScore/ScoreLabel").GetComponent<UILabel>();
		lbScoreText.text = string.Empty;
		goStageSuccess.GetComponent<UIPanel>().SetDirty();
		goNewRecord.SetActive(false);

		//스테이지 넘기기
		if (MonoSingleton<BM_cAppController>.Instance.iSelStageNum >= MonoSingleton<BM_cAppController>.Instance.iProgressStageNum)
		{
			// Progress moves to the selected stage when that stage is at or past the current
			// progress. bClearNewStage is set if the stage had no saved stars.
			MonoSingleton<BM_cAppController>.Instance.iProgressStageNum =
				MonoSingleton<BM_cAppController>.Instance.iSelStageNum;

			if (_sUserInfo.ArrsStageProgress[iStageNum].iGetStar == 0)
			{
				MonoSingleton<BM_cAppController>.Instance.bClearNewStage = true;
			}
		}

		bool bFirstClerar = false;
		bool bFirstState20 = false;
		// Example: 1 saved star and 3 earned give iGetSpring 2 and save 3. Earning no more than
		// the saved count changes nothing. A first clear means the saved count was 0. Index 19 is
		// the twentieth stage.
		if (_sUserInfo.ArrsStageProgress[iStageNum].iGetStar < iGetStarCount)
		{
			if (_sUserInfo.ArrsStageProgress[iStageNum].iGetStar == 0)
			{
				bFirstClerar = true;
				if (iStageNum == 19)
					bFirstState20 = true;
			}
			iGetSpring = iGetStarCount - _sUserInfo.ArrsStageProgress[iStageNum].iGetStar;
			MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[iStageNum].iGetStar = iGetStarCount;
		}

		// On the twentieth stage's first clear, every collider in the popup is disabled until the
		// rating message box is answered.
		if( bFirstState20)
		{
			var bcs = goPopupObj.GetComponentsInChildren<BoxCollider>();
			foreach( var bc in bcs)
				bc.enabled = false;
		}


		// Progress is saved before any animation plays.
		MonoSingleton<BM_cAppController>.Instance.SaveFile();


		if (FindObjectOfType<google>() != null)
		{
			FindObjectOfType<google>().SummitAchievement(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1);

			int iTotalScore = 0;
			// The leaderboard total adds iGetScore from stage 0 onward and stops at the first
			// stage with no stars, checking at most 1000. Example: stages 0–4 starred and 5 not
			// sums five scores.
			for (int i = 0; i < 1000; i++)
			{
				BM_sStageInfo _StageInfo = MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[i];
				if (_StageInfo.iGetStar == 0)
				{
					break;
				}

				iTotalScore += _StageInfo.iGetScore;
			}
			FindObjectOfType<google>().SummitLeaderBoard(iTotalScore);
		}

		goStageSuccess.GetComponent<UnityEngine.Animation>().Play(clBottomOpen.name);
		yield return new WaitForSeconds(clBottomOpen.length);

		// Stars light one after another. Each waits 40 % of its clip before its burst particle
		// starts.
		for (int iStarNum = 0; iStarNum < iGetStarCount; ++iStarNum)
		{

			agoStarOn[iStarNum].SetActive(true);
			agoStarOn[iStarNum].GetComponent<UnityEngine.Animation>().Play("Star_StageInfo");
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eSTAR);
			yield return new WaitForSeconds(
				agoStarOn[iStarNum].GetComponent<UnityEngine.Animation>()["Star_StageInfo"].clip.length * 0.4f);
			StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle((int) BM_eEFFECT.eSTAR3, agoStarOn[iStarNum].transform, 0, 0, 0, 30, 1f));
		}

		yield return new WaitForSeconds(0.5f);
		// One or two stars give a spark effect, three give fireworks, and zero gives neither.
		switch (iGetStarCount)
		{
			case 1:
			case 2:
				StartCoroutine(
				MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(
					(int) BM_eEFFECT.eSTARSPARK, goStageSuccess.transform.Find("Popup_BG/StageInfo_Star"), 200, 0, 0, 25));
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eSHOWCONTOP);
				break;
			case 3:
				StartCoroutine(
					MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(
						(int) BM_eEFFECT.eSTARFIREWORK,
						goStageSuccess.transform.Find("Popup_BG/StageInfo_Star"), 200, 0, 0, 25));
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eSHOWCONTOP);
				break;
		}

		// Score flash from effect slot 70. It is moved to the UI layer, sorted at 10000 so it
		// draws over the popup, and destroyed after 0.5 s.
		GameObject goScoreParticle = MonoSingleton<BM_cGameController>.Instance.m_agoIngameEffect[70];
		GameObject goScoreEffect = Instantiate(goScoreParticle);
		goScoreEffect.transform.parent = goStageSuccess.transform.Find("Popup_BG/StageInfo_TeamInfo_Back/StageInfo_MissionScore");
		goScoreEffect.transform.localScale = Vector3.one;
		goScoreEffect.transform.localPosition = Vector3.zero;
		BM_cAppController.SetLayerRecursive(goScoreEffect, (int) BM_eLayer.UI);
		goScoreEffect.GetComponent<Renderer>().sortingOrder = 10000;
		goScoreEffect.transform.GetChild(0).GetComponent<Renderer>().sortingOrder = 10000;
		Destroy(goScoreEffect, 0.5f);

		// Waits for the digit-by-digit count-up to finish before handing out rewards.
		yield return StartCoroutine(TweenNumber(lbScoreText,
		MonoSingleton<BM_cGameController>.Instance.m_iGameScore, 0.05f));

		// First clear only: shows the reward icon and adds 10 gems.
		if (bFirstClerar)
		{
			goRewardDiamond.gameObject.SetActive(true);
			StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(
				(int) BM_eEFFECT.eSTAR_REWARD, goRewardDiamond.transform, 0, 0, 0, 25));
			MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 10);
		}

		// Bonus-score step, only when iAddScore is positive. iPosOpto 0, 1 or 2 picks the effect
		// position and the character, which plays its skill animation during two awaited
		// particles. The score is then counted up over POPUPSHOWTIME.
		if (iAddScore > 0)
		{
			Vector3 effPos = Vector3.zero;
			switch (iPosOpto)
			{
				case 0:
					effPos = new Vector3(18.3f, 138, 0);
					break;

				case 1:
					effPos = new Vector3(-181.7f, 138, 0);
					break;
				case 2:
					effPos = new Vector3(218.3f, 138, 0);
					break;
				default:
					effPos = Vector3.zero;
					break;
			}

			var optoChar = ar_sResUICharset[0, iPosOpto].goAnimChar.transform.Find("AnimObject")
				.GetComponent<BM_cAnimCharacter>();
			optoChar.iIngameCharArrIdx = iPosOpto;
			optoChar.SetSkillAnimSprite(iPosOpto);
			optoChar.eCharAnimState = BM_eCharAnimState.eSKILL;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eUI_SCORE_ADD_MAX_TIMING);
			yield return StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(
				(int) BM_eEFFECT.eSTAR_CHECKPOINT, goStageSuccess.transform, effPos.x, effPos.y, 0, 100));
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eSMALLFLY);
			yield return StartCoroutine(MonoSingleton<BM_cAppController>.Instance.BM_CreateUIParticle(
				(int) BM_eEFFECT.eSTAR_CHECKPOINT_BOOM, goStageSuccess.transform, 171.5f, -46, 0, 101, 1f));
			optoChar.eCharAnimState = BM_eCharAnimState.eIDLE;
			optoChar.transform.parent.localScale = Vector3.one;

			int iStartScore = MonoSingleton<BM_cGameController>.Instance.m_iGameScore;
			MonoSingleton<BM_cGameController>.Instance.m_iGameScore += iAddScore;
			int iEndScore = iStartScore + iAddScore;
			float fTime = 0f;
			while (fTime < POPUPSHOWTIME)
			{
				fTime += Time.deltaTime;
				yield return null;
				// Lerps from the value shown last frame, not the original start, so the count
				// eases out. It stops as soon as it reaches the end value.
				iStartScore = Mathf.RoundToInt(Mathf.Lerp(iStartScore, iEndScore, fTime / POPUPSHOWTIME));
				lbScoreText.text = BM_cScoreFont.BM_FormatString(iStartScore.ToString(), ",", 3);

				if (iStartScore >= iEndScore)
				{
					iStartScore = iEndScore;
					lbScoreText.text = BM_cScoreFont.BM_FormatString(iStartScore.ToString(), ",", 3);
					break;
				}
			}
		}
        
		// From here the result buttons treat the popup as finished.
		m_bWinPopEnd = true;

		if( bFirstState20)
		{
			// Rating prompt for the twentieth stage's first clear. Both answers re-enable the
			// popup's colliders, and "yes" also opens the store page.
			MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString((int) BM_eLangIndex.eLANGRATINGMSG),
				BM_eMsgboxType.eMSG_YESNO, () =>
				{
					Application.OpenURL("market://details?id=com.norvono.csf");
					var bcs = goPopupObj.GetComponentsInChildren<BoxCollider>();
					foreach (var bc in bcs)
						bc.enabled = true;
				}, ()=>
				{
					var bcs = goPopupObj.GetComponentsInChildren<BoxCollider>();
					foreach (var bc in bcs)
						bc.enabled = true;
				});
		}
	}

	/// <summary>
	/// Reveals the score from the lowest digit up. For each power of ten, that digit counts from 0
	/// to its target, waiting fWaitTime per step, with lower digits carried in iSaveNum and
	/// zero-padded to the current width. Example 305: "0"–"5", then "05", then "005", "105", "205",
	/// "305". The loop ends when the power exceeds the target. Zero shows "0" at once, and clearing
	/// bScoreShowSkip jumps to the formatted final value.
	/// </summary>
	private IEnumerator TweenNumber(UILabel label, int iTarget, float fWaitTime)
	{
		var output = string.Empty;
		if (iTarget == 0)
		{
			label.text = iTarget.ToString();
			yield break;
		}

		int iNumerator = 0;
		int iDenominator = 10;
		int iSaveNum = 0;
		int iCurNum = 0;

		while (iTarget >= iDenominator / 10)
		{
			if (!bScoreShowSkip)
			{
				output = BM_cScoreFont.BM_FormatString(iTarget.ToString(), ",", 3);
				label.text = output;
				yield break;
			}

			for (int i = 0; i < (iTarget % iDenominator) / (iDenominator / 10) + 1; ++i)
			{
				iNumerator = i;
				iCurNum = iNumerator * (iDenominator / 10) + iSaveNum;

				switch (iDenominator / 10)
				{
					case 1:
						output = iCurNum.ToString();
						break;
					case 10:
						output = iCurNum.ToString("D2");
						break;
					case 100:
						output = iCurNum.ToString("D3");
						break;
					case 1000:
						output = iCurNum.ToString("D4");
						break;
					case 10000:
						output = iCurNum.ToString("D5");
						break;
					case 100000:
						output = iCurNum.ToString("D6");
						break;
					case 1000000:
						output = iCurNum.ToString("D7");
						break;
				}

				output = BM_cScoreFont.BM_FormatString(output, ",", 3);
				label.text = output;
				yield return new WaitForSeconds(fWaitTime);
			}

			iSaveNum = iCurNum;
			iDenominator *= 10;
			yield return null;
		}
	}

	/// <summary> 클리어시 다음스테이지로 인게임 재로드. </summary>
	public void BM_IngameGoNextStage()
	{
		// Moves to the next stage. Users without bFreeAD whose incremented stage number exceeds 21
		// see an interstitial ad first, with the load held in LoadScene; everyone else loads
		// straight away. BM_IngameGoWorld uses 21 or more instead.
		MonoSingleton<BM_cAppController>.Instance.iSelStageNum++;

		var _bPassStage = MonoSingleton<BM_cAppController>.Instance.iSelStageNum > 21; // 광고대상 여부

		if (!MonoSingleton<BM_cAppController>.Instance.sUserInfo.bFreeAD && _bPassStage)
		{
			_StayScene = true;
			StartCoroutine(LoadScene(BM_cSceneController.BM_eSceneState.eINGAME));
            if (MonoSingleton<AdMobManager>.Instance != null)
            {
                MonoSingleton<AdMobManager>.Instance.ShowInterstitialAd();
            }
		}
		else
		{
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME, true);
		}
	}

	/// <summary>
	/// While true, LoadScene keeps waiting, up to 10 seconds.
	/// </summary>
	public bool _StayScene;

	public void BM_IngameGoWorld()
	{
		BM_cSceneController.Instance.eWorldmapType = BM_cSceneController.eWorldMapSetType.eINGAME;

		// This threshold is 21 or more, with no increment beforehand.
		var _bPassStage = MonoSingleton<BM_cAppController>.Instance.iSelStageNum >= 21; // 광고대상 여부

        if (!MonoSingleton<BM_cAppController>.Instance.sUserInfo.bFreeAD && _bPassStage)
		{
			_StayScene = true;
			StartCoroutine(LoadScene(BM_cSceneController.BM_eSceneState.eLOBBY));
            if (MonoSingleton<AdMobManager>.Instance != null)
            {
                MonoSingleton<AdMobManager>.Instance.ShowInterstitialAd();
            }
		}
		else
		{
			MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eLOBBY, true);
		}
	}

	/// <summary>
	/// Waits until _StayScene turns false or 10 s of frame time pass. On timeout it hides the
	/// interstitial. Either way it then starts the loading scene.
	/// </summary>
	IEnumerator LoadScene(BM_cSceneController.BM_eSceneState _scene)
	{
		float _time = 0;
		while (_time < 10 && _StayScene)
		{
			_time += Time.deltaTime;
			yield return null;
		}

		if (_time >= 10)
			MonoSingleton<AdMobManager>.Instance.HideInterstitialAd();

		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(_scene, true);
	}

	public void CallPopupGo(UnityEngine.GameObject goPopupObj)
	{
		StartCoroutine(Winpopup(goPopupObj));
	}
	
	/// <summary>
	/// The button sound plays on every press, but the restart runs once. m_bWinPopEnd is set true
	/// so the popup counts as finished.
	/// </summary>
	public void UI_BTN_RESTART(UnityEngine.GameObject goPopupObj)
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		if (bUiIngameResetClick)
			return;

		bUiIngameResetClick = true;
		m_bWinPopEnd = true;
		goPopupObj.GetComponent<Animation>().Play("Button_Ani");
		BM_RestartFn();
	}

	/// <summary>
	/// iGameEnd 1 sends the success window and 2 sends the fail window through Winpopup. Any other
	/// value opens nothing.
	/// </summary>
	public void CallPopup()
	{
		switch (MonoSingleton<BM_cGameController>.Instance.iGameEnd)
		{
			case 1:
					CallPopupGo(goStageSuccess);

				break;

			case 2:
				CallPopupGo(goStageFail);
				break;
		}
	}

	//혁명 팝업 이동. 현재 필요없음
	public void BTN_Revolution()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
	}

	/// <summary>
	/// Ignored once a world-map exit has been chosen. Otherwise it plays the press clip and handles
	/// the button by name.
	/// </summary>
	public void BTN_GoWorldMap(UnityEngine.GameObject goTouch)
	{
		if (bClickGoWldMap)
			return;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		goTouch.GetComponent<Animation>().Play("Button_Ani");
		BM_coBtnIngameResult(goTouch);
	}

	/// <summary>
	/// "Popup_Button_NextStage" goes to the next stage, unless both the current stage and progress
	/// are stage 1000, which sends the player to the world map instead. "Button_Close" always goes
	/// to the world map. Each path clears bScoreShowSkip, so a running TweenNumber jumps to its
	/// final value.
	/// </summary>
	public void BM_coBtnIngameResult(GameObject goTouch)
	{
		if (goTouch != null)
		{
			switch (goTouch.name)
			{
				case "Popup_Button_NextStage":
					if (MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1 == 1000 && MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1 == 1000)
					{
						m_bNextReset = true;
						bClickGoWldMap = true;
						MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
						bScoreShowSkip = false;
						BM_IngameGoWorld();
						break;
					}
					m_bNextReset = true;
					MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
					bClickGoWldMap = false;
					bScoreShowSkip = false;
					BM_IngameGoNextStage();
					break;
				case "Button_Close":
					m_bNextReset = true;
					bClickGoWldMap = true;
					MonoSingleton<BM_cAppController>.Instance.bOpenNextStageView = true;
					bScoreShowSkip = false;
					BM_IngameGoWorld();
					break;
			}
		}
	}

	/// <summary>
	/// Item buttons use the "Button_item" clip and all others use "Button_Ani". A clip already
	/// playing is not restarted, and objects without an Animation are skipped.
	/// </summary>
	public void UIButtonAni(GameObject go)
	{
		if (go.GetComponent<Animation>() == null)
			return;
		switch (go.name)
		{
			case "One":
			case "Cross":
			case "Time":
			case "Shuffle":
				if (!go.GetComponent<Animation>().IsPlaying("Button_item"))
				{
					go.GetComponent<Animation>().Play("Button_item");
				}

				break;

			default:
				if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
				{
					go.GetComponent<Animation>().Play("Button_Ani");
				}

				break;
		}
	}

	/// <summary>
	/// Presses, then queues the normal-state clip so the button settles after the press.
	/// </summary>
	public void UIButtonAniQueue(GameObject go)
	{
		if (go.GetComponent<Animation>() == null)
			return;
		if (!go.GetComponent<Animation>().IsPlaying("Button_Ani"))
		{
			go.GetComponent<Animation>().Play("Button_Ani");
			go.GetComponent<Animation>().PlayQueued("Button_Ani_nomal");
		}
	}

	//인게임 배경 세팅
	public void BM_SetBGStage(int iStageBGNum)
	{
		// A negative number is only logged, and loading still goes ahead. The Resources path uses
		// the two-digit number, so 3 becomes "03".
		if (iStageBGNum < 0)
		{
			Debug.Log("에러!!!! 스테이지 배경 번호 오류");
		}

		GameObject goBGStage = new GameObject();
		goBGStage.layer = (int)BM_eLayer.TILE;
		goBGStage.AddComponent<SpriteRenderer>().sprite =
			Resources.Load<Sprite>(MonoSingleton<BM_cAppController>.Instance.StrbString("texture/IngameBG/",
				iStageBGNum.ToString("D2"), "_InGame_BG"));
		goBGStage.transform.parent = camBG.transform;
		float fScaleX = 1f;
		float fTextureToScreenRatio = (float)goBGStage.GetComponent<SpriteRenderer>().sprite.texture.width *
		                              Screen.height /
		                              goBGStage.GetComponent<SpriteRenderer>().sprite.texture.height;
		float fBGScale = goBGStage.GetComponent<SpriteRenderer>().sprite.texture.width * fTextureToScreenRatio;

		if (fBGScale < Screen.width)
		{
			fScaleX = Screen.width / fBGScale;
		}

		// The scale actually applied is 1024 divided by the texture width, which replaces the
		// screen-fit value above. A 512-wide texture gives 2.
		fScaleX = 1024 / goBGStage.GetComponent<SpriteRenderer>().sprite.texture.width;
		goBGStage.transform.localScale = new Vector3(fScaleX, fScaleX, 1f);
	}

	/// <summary>
	/// Mode ids used by BM_SetUIMode and _CurrentUIMode.
	/// </summary>
	public static class _UI_ModeState
	{
		public const int Ingame_Idle = 0;
		public const int ItemInfo_Unshowng = 1;
		public const int PVP_VS = 2;
	}

	/// <summary>
	/// Indexes into _ShowUIFlag. COUNT sizes the array.
	/// </summary>
	private enum UIType
	{
		Top = 0,
		Down = 1,
		Gem = 2,
		PVP = 3,


		COUNT
	};
	/// <summary>
	/// All parts start flagged hidden, so the first show call for each part plays its open clip.
	/// </summary>
	bool[] _ShowUIFlag = new bool[(int)UIType.COUNT];
	/// <summary>
	/// Marks the result window's panel for rebuild: iGameEnd 1 picks the success window and 2 the
	/// fail window.
	/// </summary>
	public void InitResetResultCharInfo()
	{
		switch (MonoSingleton<BM_cGameController>.Instance.iGameEnd - 1)
		{
			case 0:
				goStageSuccess.GetComponent<UIPanel>().SetDirty();

				break;

			case 1:
				goStageFail.GetComponent<UIPanel>().SetDirty();
				break;
		}
	}

	/// <summary>
	/// A null sprite resets the event image: all four tweens are disabled and rewound, and
	/// position, scale, colour and rotation return to defaults. A real sprite re-finds the
	/// "EventTexture" object, applies the sprite and optional position, and queues "Combo" when the
	/// sprite sits at index 1–5 of m_asprTextImage. Index 0 or not found (-1) queues nothing.
	/// </summary>
	public void BM_SetEventTexture(Sprite sprite, Vector3? v3Position = null)
	{
		if (goEventTexture == null)
		{
			return;
		}

		if (sprite == null)
		{
			goEventTexture.sprite = null;
			var TweenPosition = goEventTexture.gameObject.GetComponent<TweenPosition>();
			var TweenScale = goEventTexture.gameObject.GetComponent<TweenScale>();
			var TweenAlpha = goEventTexture.gameObject.GetComponent<TweenAlpha>();
			var TweenRotation = goEventTexture.gameObject.GetComponent<TweenRotation>();
			TweenPosition.enabled = false;
			TweenScale.enabled = false;
			TweenAlpha.enabled = false;
			TweenRotation.enabled = false;
			TweenPosition.mFactor = 0;
			TweenScale.mFactor = 0;
			TweenAlpha.mFactor = 0;
			TweenRotation.mFactor = 0;
			goEventTexture.transform.localPosition = Vector3.zero;
			goEventTexture.transform.localScale = new Vector3(1f, 1f, 1f);
			goEventTexture.color = Color.white;
			goEventTexture.transform.localRotation = Quaternion.Euler(Vector3.zero);
		}
		else if (sprite != null)
		{
			goEventTexture = GameObject.Find("EventTexture").GetComponent<SpriteRenderer>();
			goEventTexture.sprite = sprite;

			if (v3Position != null)
			{
				goEventTexture.transform.localPosition = (Vector3)v3Position;
			}

			switch (Array.IndexOf(MonoSingleton<BM_cGameController>.Instance.m_asprTextImage, sprite))
			{
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					goEventTexture.GetComponent<UnityEngine.Animation>().PlayQueued("Combo");
					break;
			}
		}
	}

	/// <summary>
	/// Sets mFactor to 0 so the tween starts again from v3From, even if a previous run finished.
	/// The scale, alpha and rotation helpers below work the same way.
	/// </summary>
	public void BM_EventTextureMove(Vector3 v3From, Vector3 v3To, float fTime)
	{
		var _TweenPosition = goEventTexture.gameObject.GetComponent<TweenPosition>();

		 
		_TweenPosition.mFactor = 0;
		_TweenPosition.from = v3From;
		_TweenPosition.to = v3To;
		_TweenPosition.duration = fTime;

		 
		_TweenPosition.PlayForward();
	}

	public void BM_EventTextureScale(Vector3 v3From, Vector3 v3To, float fTime)
	{
		var _TweenScale = goEventTexture.gameObject.GetComponent<TweenScale>();

		 
		_TweenScale.mFactor = 0;
		_TweenScale.from = v3From;
		_TweenScale.to = v3To;
		_TweenScale.duration = fTime;

		 
		_TweenScale.PlayForward();
	}

	public void BM_EventTextureAlpha(float fFrom, float fTo, float fTime)
	{
		var _TweenAlpha = goEventTexture.gameObject.GetComponent<TweenAlpha>();

		 
		_TweenAlpha.mFactor = 0;
		_TweenAlpha.from = fFrom;
		_TweenAlpha.to = fTo;
		_TweenAlpha.duration = fTime;

		 
		_TweenAlpha.PlayForward();
	}

	public void BM_EventTextureRotate(Vector3 v3From, Vector3 v3To, float fTime)
	{
		var _TweenRotation = goEventTexture.gameObject.GetComponent<TweenRotation>();

		 
		_TweenRotation.mFactor = 0;
		_TweenRotation.from = v3From;
		_TweenRotation.to = v3To;
		_TweenRotation.duration = fTime;

		 
		_TweenRotation.PlayForward();
	}

	/// <summary>
	/// Plays the button sound and the press clip on the "Button_Setting/Off" object, found by name.
	/// </summary>
	public void PressAnimSettingButton()
	{
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		GameObject.Find("Button_Setting/Off").GetComponent<Animation>()
			.Play("Button_Ani");
	}

	/// <summary>
	/// Shows the "On" child when the setting is enabled and the "Off" child otherwise.
	/// </summary>
	private void SetOptionButtonState(bool bSetting, ref GameObject goBtn)
	{
		goBtn.transform.Find("On").gameObject.SetActive(bSetting);
		goBtn.transform.Find("Off").gameObject.SetActive(!bSetting);
	}

	/// <summary>
	/// Refused while the ready sequence holds bButtonPlay false, while the controller's touch check
	/// blocks input, or while bPlaySettingAnim is set. Opening pauses play and dims the screen.
	/// </summary>
	public void BM_SettingButton()
	{
		if (!bButtonPlay || MonoSingleton<BM_cGameController>.Instance.BM_CheckDontTouch() || bPlaySettingAnim) return;

		lbContinueGame.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int) BM_eLangIndex.eLANGCNT_GAME);
		lbStopGame.text = MonoSingleton<BM_cAppController>.Instance.GetLangString((int) BM_eLangIndex.eLANGSTOP_GAME);
		goSetting.SetActive(true);
		goSetting.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text =
			(MonoSingleton<BM_cGameController>.Instance.m_iIngameStageNum + 1).ToString();
		goSetting.GetComponent<UnityEngine.Animation>().PlayQueued(clBottomOpen.name);
		OpenBgBlack(true);
		MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
		MonoSingleton<BM_cGameController>.Instance.goTileGuide.SetActive(false);
		bOpenOption = true;
	}

	public void BTN_Resume()
	{
		StartCoroutine(Btn_SettingResume());
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
		bOpenOption = false;
	}

	/// <summary>
	/// Fades the overlay, closes the window, and resumes play after the close clip. A ModalStack
	/// alpha tween left above 0.01 is forced back to 0.
	/// </summary>
	private IEnumerator Btn_SettingResume()
	{
		OpenBgBlack(false);

		goSetting.GetComponent<Animation>().PlayQueued(clBottomOff.name);
		yield return new WaitForSeconds(clBottomOff.length);

		goSetting.SetActive(false);

		MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;

		if (goBgBlack.transform.Find("ModalStack").GetComponent<TweenAlpha>().tweenFactor > 0.01f)
		{
			goBgBlack.transform.Find("ModalStack").GetComponent<TweenAlpha>().tweenFactor = 0;
		}
	}

	//포기할 경우
	public void BTN_DropGame()
	{
		if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
		{
			StartCoroutine(Btn_SettingResume());
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
			bOpenOption = false;
			BattleManager.Instant.SetEndGame(false);
		}
		else
		{
			if (bUiIngameDropClick)
				return;
			bUiIngameDropClick = true;
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
			BM_IngameGoWorld();
		}
	}

	//재도전할 경우
	public void BTN_ReplayGame(UnityEngine.GameObject go)
	{
		// Only the first press restarts. bUiIngameResetClick is not cleared here.
		if (bUiIngameResetClick)
			return;

		bUiIngameResetClick = true;
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eBUTTON);
		BM_RestartFn();
	}

	public void BM_RestartFn()
	{
		// Ignored while a ResetGame is already pending. bRetryGame is a fixed true, so
		// bReplayNoheart is set false and the scene reloads after 0.5 s.
		if (IsInvoking("ResetGame"))
			return;
		Debug.Log("BM_RestartFn");
		bool bRetryGame = true;
		
		MonoSingleton<BM_cSceneController>.Instance.bReplayNoheart = !bRetryGame;
		if (bRetryGame)
		{
			Invoke("ResetGame", 0.5f);
		}
		else
		{
			BM_IngameGoWorld();
		}
	}

	private void ResetGame()
	{
		MonoSingleton<BM_cSceneController>.Instance.BM_GoLoading(BM_cSceneController.BM_eSceneState.eINGAME,true);
	}

	public void BTN_SetSound()
	{
		// Flips the sound setting, saves it, and updates the toggle to match.
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON_TOGGLE);
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound =
			!MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound;
		MonoSingleton<BM_cAppController>.Instance.SaveFile();

		var goToggleSound = goSetting.transform.Find("Togle_Sound").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlaySound, ref goToggleSound);
	}

	public void BTN_SetMusic()
	{
		// Same as the sound toggle, then applies the new music setting through BM_SetBgIngame.
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int) BM_eSFXkind.eBUTTON_TOGGLE);
		MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic =
			!MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic;
		MonoSingleton<BM_cAppController>.Instance.SaveFile();

		var goToggleMusic = goSetting.transform.Find("Togle_Music").gameObject;
		SetOptionButtonState(MonoSingleton<BM_cAppController>.Instance.sUserInfo.sConfig.bIsPlayMusic, ref goToggleMusic);
		MonoSingleton<BM_cGameController>.Instance.BM_SetBgIngame();
	}

	public void BM_OpenCharWnd(UnityEngine.GameObject goParent)
	{
		// Reads the single character at index 8 of the name. Names shorter than nine characters,
		// or a non-digit there, make Substring or int.Parse throw.
		int iCharNum = int.Parse(goParent.name.Substring(8, 1));
	}

	/// <summary>
	/// A continue costs 700 gems. Below that the shop opens over the fail window; otherwise the
	/// gems are spent (750 leaves 50) and five moves are added.
	/// </summary>
	public void BTN_Continue_PlusFive()
	{
		if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem < 700)
		{
			MonoSingleton<BM_cAppController>.Instance.OpenShop(goStageFail);
			return;
		}

		MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem( MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem - 700);

		StartCoroutine(ContinueFiveMove());
	}
}
