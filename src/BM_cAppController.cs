/*
 * Holds app-wide state: the saved user record, scene and popup flags, tables read from CSV
 * resources, language resources, and the last requested music and sound effect. Awake reads the
 * JSON save from the persistent data path and then loads the atlas and font for the saved
 * language. BM_coAppController_LoadData, run as a coroutine, raises m_LoadProcess by one at each
 * of its three steps. Every CSV loader skips the header row, and the stage and boss loaders read
 * the first column apart from the numbers after it. Setters that change user data rewrite the
 * whole save file at once through SaveFile.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

/// <summary>
/// Per-stage result kept in the save; a stage counts as reached when iGetStar is above zero, which
/// is how BM_LoadUserFile finds progress.
/// </summary>
public struct BM_sStageInfo
{
    public int iGetStar;
    public int iGetScore;
}

/// <summary>
/// Player settings stored inside the save; a new user starts with English, music and sound on, and
/// both agreements false.
/// </summary>
public struct BM_sConfiguration
{
    public BM_eLocalizeType eLanguage;
    public bool bIsPlayMusic;
    public bool bIsPlaySound;
    public bool bAgreeTermCond;
    public bool bAgreePersonalInfo;
}

/// <summary>
/// The whole save record, serialized field by field to UserInfo.json; ArrsStageProgress has
/// eC_MaxStage entries for a new user, and a loaded record without it is replaced by a new one.
/// </summary>
public struct BM_sUserInfo
{
    public int iGem;
    public int iSingleItem;
    public int iCrossItem;
    public bool bFreeAD;
    public bool bGoogleLogin;
    public int iWinCount;
    public int iLoseCount;
    /// <summary>
    /// Local time of the last SaveFile call in yyyy-MM-dd HH:mm:ss form, empty for a new user.
    /// </summary>
    public string LastSaveTime;
    public string LastDailyGiftDay;
    public BM_sStageInfo[] ArrsStageProgress;
    public BM_sConfiguration sConfig;
}

/// <summary>
/// Count given per purchase for one product, indexed by the product number in ShopData.
/// </summary>
public struct BM_sShopData
{
    public int iTotAmount;
}

/// <summary>
/// Parameterless callback, passed to message box buttons and run after a save.
/// </summary>
public delegate void ButtonCallback();

/// <summary>
/// 앱 전체 데이터 (유저 정보, 언어, 사운드, 팝업)
/// </summary>
public partial class BM_cAppController : MonoSingleton<BM_cAppController>
{
    #region DECLARE
    public const string USER_FILE = "UserInfo.json";
    /// <summary>
    /// Number of steps in BM_coAppController_LoadData; m_LoadProcess reaches this value once all of
    /// them have run.
    /// </summary>
    public const int LOAD_DATA_CNT = 3;

    public BM_sUserInfo sUserInfo;

    public string strSceneName;
    public bool bClearNewStage;
    public bool bLoadingScene;
    public bool bOpenMsgBox;
    public bool bOpenNextStageView;
    public bool bOpenHeartBuyBox;
    public bool bWaitTouch;
    public bool is_clear_nowstage;
    public bool _PVPPlay;
    public bool _TestMode;

    /// <summary>
    /// Index of the last stage with at least one star, or -1 when there is none; recomputed on each
    /// BM_LoadUserFile.
    /// </summary>
    public int iProgressStageNum = -1;
    public int iSelStageNum;
    public int iSaveBeforePlayStar;
    public int iSaveBeforeScore;
    public int m_iUiBuyIdx;
    public int m_LoadProcess;

    /// <summary>
    /// UI stretch factor set by BM_SetUIResolution, never below 1.
    /// </summary>
    public float _ScreenAlginRatio = 1f;

    public List<GameObject> lMsgBox = new List<GameObject>();
    public Stack<BM_cUIBase> stkBase = new Stack<BM_cUIBase>();
    public BM_cItemBuyBox cItemBuyBox;

    public _sGameManager[] m_asGameManager;
    public _sGameManager[] m_asPVPGameManager;
    public BM_sShopData[] m_asShopData;
    public BM_sBossStage[] sBossStage;
    public BM_sBossStatus[] sBossStatus;

    public Sprite sprCharBoss;
    public Sprite[] sprCharImage;
    public Sprite[] sprScoreFont;
    public UIAtlas textAtlas;
    public UIFont fontAtlas;

    public string m_strMngMailAddr;

    public bool m_bTestLvBlc;
    public int[] m_aiTestLvBlcMapMvCnt;
    public int[] m_aiTestLvBlcMapScore;
    public int m_iTestLvBlcClearMvCnt;
    public int m_iTestLvBlcClearScore;

    // 시스템 팝업 (대기 표시)
    public bool bSysPopup, bSubSysPopup, bSubSysPopup2;
    public string strSysPopup, strSubSysPopup, strSubSysPopup2;

    // 사운드 상태 (재생 중인 배경음, 마지막 효과음)
    public int iPlayingMusic = -1;
    public int iLastSoundEf = -1;

    /// <summary>
    /// Language table: column 0 holds the string index, column 1 plus a BM_eLocalizeType value
    /// holds that language's text, and row 0 is the header.
    /// </summary>
    string[,] m_astrLanguage;
    /// <summary>
    /// Reused by StrbString and cleared on each call, so no new builder is made per string.
    /// </summary>
    readonly StringBuilder m_strbBuff = new StringBuilder(64);
    /// <summary>
    /// IncludeFields is needed because the save structs use public fields, which System.Text.Json
    /// otherwise skips.
    /// </summary>
    static readonly JsonSerializerOptions s_JsonOpt = new JsonSerializerOptions { IncludeFields = true };
    #endregion

    #region LOAD / SAVE
    /// <summary>
    /// The save is read first because BM_SetLangResource picks resources by the saved language.
    /// </summary>
    void Awake()
    {
        BM_LoadUserFile();
        BM_SetLangResource();
    }

    public IEnumerator BM_coAppController_LoadData(int iKind)
    {
        // Reset so that a repeated run counts from zero again.
        m_LoadProcess = 0;

        BM_cFileManager.BM_CSVFileReader(out m_astrLanguage, "data/Language");
        m_LoadProcess++;
        yield return null;

        m_asGameManager = BM_LoadStageData("data/StageData");
        m_asShopData = BM_LoadShopData("data/ShopData");
        // PVP 스테이지: BattleManager.Ready 가 뽑는 90 개 (0..29, 30..59, 60..89 에서 하나씩)
        m_asPVPGameManager = BM_LoadStageData("data/PVPStageData");
        sBossStage = BM_LoadBossStage("data/BossStage");
        sBossStatus = BM_LoadBossStatus("data/BossStatus");
        m_LoadProcess++;
        yield return null;

        // 점수 숫자 (0..9, 쉼표), 캐릭터 얼굴
        sprScoreFont = Resources.LoadAll<Sprite>("texture/ScoreFont");
        sprCharImage = Resources.LoadAll<Sprite>("texture/Character/CharImage");
        sprCharBoss = Resources.Load<Sprite>("texture/Character/CharBoss");
        m_LoadProcess++;
        yield return null;
    }

    // 스테이지 설정: 한 줄에 한 스테이지 (첫 줄은 제목, 첫 칸은 스테이지 번호, PVP 스테이지는 맵 번호)
    _sGameManager[] BM_LoadStageData(string strPath)
    {
        string[,] astrData;
        BM_cFileManager.BM_CSVFileReader(out astrData, strPath);

        // GetUpperBound(0) is the last row index, which equals the number of data rows after the
        // header; with a header and 40 rows it gives 40 entries, and data row i + 1 fills entry i.
        _sGameManager[] asGameManager = new _sGameManager[astrData.GetUpperBound(0)];
        for (int i = 0; i < asGameManager.Length; i++)
        {
            int[] ai = BM_CSVIntRow(astrData, i + 1);

            asGameManager[i].iMapNum = int.Parse(astrData[i + 1, 0]);
            asGameManager[i].iMapSizeW = ai[0];
            asGameManager[i].iMapSizeH = ai[1];
            asGameManager[i].iMoves = ai[2];
            asGameManager[i].iMissionKind = ai[3];
            asGameManager[i].iMissionSubKind = ai[4];
            asGameManager[i].aiCamPos = new int[5, 2];
            // Ten values fill five camera (x, y) pairs; for example j = 5 reads ai[10] into
            // aiCamPos[2, 1], the second value of the third pair.
            for (int j = 0; j < 10; j++)
                asGameManager[i].aiCamPos[j / 2, j % 2] = ai[5 + j];
            asGameManager[i].iNum4 = ai[15];
            asGameManager[i].iNum5 = ai[16];
            asGameManager[i].iType1 = ai[17];
            asGameManager[i].iType2 = ai[18];
            asGameManager[i].iType3 = ai[19];
            asGameManager[i].iType4 = ai[20];
            asGameManager[i].iType5 = ai[21];
            asGameManager[i].iRand1 = ai[22];
            asGameManager[i].iRand2 = ai[23];
            asGameManager[i].iRank1 = ai[24];
            asGameManager[i].iRank2 = ai[25];
            asGameManager[i].iRank3 = ai[26];
            asGameManager[i].iMaxScore = ai[27];
            asGameManager[i].iTime1 = ai[28];
            asGameManager[i].iBackImgNum = ai[29];
            asGameManager[i].iCookieSpawn = ai[30];
        }
        return asGameManager;
    }

    // 상점 상품: 한 줄에 한 상품 (첫 줄은 제목), 상품 번호 (m_asShopData 의 번호), 한 번에 주는 개수. 적지 않은 번호는 0
    BM_sShopData[] BM_LoadShopData(string strPath)
    {
        string[,] astrData;
        BM_cFileManager.BM_CSVFileReader(out astrData, strPath);

        // First pass finds the largest product number so the array can be sized to it; with only a
        // header row iMaxIdx stays -1 and the array is empty.
        int iMaxIdx = -1;
        for (int i = 1; i <= astrData.GetUpperBound(0); i++)
            iMaxIdx = Math.Max(iMaxIdx, int.Parse(astrData[i, 0]));
        BM_sShopData[] asShopData = new BM_sShopData[iMaxIdx + 1];
        // Second pass stores each count at its number; rows numbered 0, 2 and 5 give six entries
        // with 1, 3 and 4 left at 0, and a repeated number keeps the later row.
        for (int i = 1; i <= astrData.GetUpperBound(0); i++)
            asShopData[int.Parse(astrData[i, 0])].iTotAmount = int.Parse(astrData[i, 1]);
        return asShopData;
    }

    // 표의 한 줄 (iRow) 의 값들: 첫 칸 (번호) 다음부터
    static int[] BM_CSVIntRow(string[,] astrData, int iRow)
    {
        // GetUpperBound(1) is the column count minus one, matching the columns left after the
        // first; cell j + 1 goes to ai[j], and any cell that is not an integer makes int.Parse
        // throw.
        int[] ai = new int[astrData.GetUpperBound(1)];
        for (int j = 0; j < ai.Length; j++)
            ai[j] = int.Parse(astrData[iRow, j + 1]);
        return ai;
    }

    // 보스 스테이지: 한 줄에 한 스테이지 (STAGE, RUSHNUM 보스 수, BOSS1..3 sBossStatus 번호 -1 없음), BM_eMax.BOSS_STAGE 칸
    BM_sBossStage[] BM_LoadBossStage(string strPath)
    {
        string[,] astrData;
        BM_cFileManager.BM_CSVFileReader(out astrData, strPath);

        // The array size is fixed while the loop runs over data rows, so the file must not have
        // more rows than BM_eMax.BOSS_STAGE; unfilled entries stay zero.
        BM_sBossStage[] asBossStage = new BM_sBossStage[(int)BM_eMax.BOSS_STAGE];
        for (int i = 0; i < astrData.GetUpperBound(0); i++)
        {
            int[] ai = BM_CSVIntRow(astrData, i + 1);
            asBossStage[i].iStageNum = int.Parse(astrData[i + 1, 0]);
            asBossStage[i].iRushNum = ai[0];
            asBossStage[i].iBossIndex1 = ai[1];
            asBossStage[i].iBossIndex2 = ai[2];
            asBossStage[i].iBossIndex3 = ai[3];
        }
        return asBossStage;
    }

    // 보스 능력치: 한 줄에 보스 하나 (INDEX, RESINDEX, LIFE, HEIGHT, 페이즈별 체력 % HP0..HP9, 페이즈별 스킬 SNUM0..SNUM9:
    // 스킬 사이 이동 수 * 100 + 스킬 횟수)
    BM_sBossStatus[] BM_LoadBossStatus(string strPath)
    {
        string[,] astrData;
        BM_cFileManager.BM_CSVFileReader(out astrData, strPath);

        BM_sBossStatus[] asBossStatus = new BM_sBossStatus[astrData.GetUpperBound(0)];
        for (int i = 0; i < asBossStatus.Length; i++)
        {
            // Because the first column is skipped, ai[0] is RESINDEX; phase health comes from
            // ai[3..12] and skill values from ai[13..22], so each row needs at least 24 columns. A
            // skill value of 305 splits into 305 / 100 = 3 and 305 % 100 = 5.
            int[] ai = BM_CSVIntRow(astrData, i + 1);
            asBossStatus[i].iResIndex = ai[0];
            asBossStatus[i].iLife = ai[1];
            asBossStatus[i].iBossCharHeight = ai[2];
            asBossStatus[i].arriPageHealth = new int[10];
            asBossStatus[i].arriSNum = new int[10];
            System.Array.Copy(ai, 3, asBossStatus[i].arriPageHealth, 0, 10);
            System.Array.Copy(ai, 13, asBossStatus[i].arriSNum, 0, 10);
        }
        return asBossStatus;
    }

    string UserFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, USER_FILE); }
    }

    // 저장 파일이 없거나 읽을 수 없으면 새 유저로 시작
    public void BM_LoadUserFile()
    {
        // Starting from a new user means a missing file, a read or parse exception, or a record
        // without ArrsStageProgress all end with defaults; the exception is only logged.
        sUserInfo = BM_NewUserInfo();
        if (File.Exists(UserFilePath))
        {
            try
            {
                BM_sUserInfo sLoad = JsonSerializer.Deserialize<BM_sUserInfo>(File.ReadAllText(UserFilePath), s_JsonOpt);
                if (sLoad.ArrsStageProgress != null)
                    sUserInfo = sLoad;
            }
            catch (Exception e)
            {
                Debug.Log("[save] " + e.Message);
            }
        }

        // Keeps the last starred index, not a count: stars on stages 0, 1 and 4 give 4 even if 2
        // and 3 have none.
        iProgressStageNum = -1;
        for (int i = 0; i < sUserInfo.ArrsStageProgress.Length; i++)
        {
            if (sUserInfo.ArrsStageProgress[i].iGetStar > 0)
                iProgressStageNum = i;
        }
    }

    /// <summary>
    /// Numbers and flags not set here start at zero and false, and LastDailyGiftDay stays null.
    /// </summary>
    BM_sUserInfo BM_NewUserInfo()
    {
        BM_sUserInfo sInfo = new BM_sUserInfo();
        sInfo.ArrsStageProgress = new BM_sStageInfo[BM_cGameController.eC_MaxStage];
        sInfo.LastSaveTime = string.Empty;
        sInfo.sConfig.eLanguage = BM_eLocalizeType.Eng;
        sInfo.sConfig.bIsPlayMusic = true;
        sInfo.sConfig.bIsPlaySound = true;
        return sInfo;
    }

    public void SaveFile()
    {
        SaveFile(null);
    }

    /// <summary>
    /// Stamps the time, makes sure the folder exists, then replaces the file with the whole record;
    /// the callback runs only after the write returns, so a write exception stops it from running.
    /// </summary>
    public void SaveFile(ButtonCallback callback)
    {
        sUserInfo.LastSaveTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(UserFilePath, JsonSerializer.Serialize(sUserInfo, s_JsonOpt));

        if (callback != null)
            callback();
    }

    /// <summary>
    /// Overwrites the gem count rather than adding to it, and saves at once.
    /// </summary>
    public void BM_SetUserGem(int iGem)
    {
        sUserInfo.iGem = iGem;
        SaveFile();
    }
    #endregion

    #region LANGUAGE
    /// <summary>
    /// Linear scan for the first row whose column 0 equals iIndex as text; the two characters
    /// backslash and n in the cell become a line break. If the language's column is past the table,
    /// as with a value of 3 in a table whose last column is 2, English is used. Returns empty when
    /// the table is not loaded yet or no row matches.
    /// </summary>
    public string GetLangString(int iIndex)
    {
        if (m_astrLanguage == null)
            return string.Empty;

        // 표에 없는 언어는 영어로
        int iCol = 1 + (int)sUserInfo.sConfig.eLanguage;
        if (iCol > m_astrLanguage.GetUpperBound(1))
            iCol = 1 + (int)BM_eLocalizeType.Eng;
        for (int iRow = 1; iRow <= m_astrLanguage.GetUpperBound(0); iRow++)
        {
            if (m_astrLanguage[iRow, 0] == iIndex.ToString())
                return m_astrLanguage[iRow, iCol].Replace("\\n", "\n");
        }
        return string.Empty;
    }

    /// <summary>
    /// Joins the arguments' text in order in the shared buffer; a null argument adds nothing.
    /// </summary>
    public string StrbString(params object[] aobjParam)
    {
        m_strbBuff.Length = 0;
        for (int i = 0; i < aobjParam.Length; i++)
            m_strbBuff.Append(aobjParam[i]);
        return m_strbBuff.ToString();
    }

    /// <summary>
    /// Saves, then reloads the atlas and font before notifying selectors, so SetSpriteByLang and
    /// SetFontByLang see the new resources; only active and enabled atlas selectors are refreshed,
    /// while every font selector is.
    /// </summary>
    public void BM_SetLanguage(BM_eLocalizeType eLanguage)
    {
        sUserInfo.sConfig.eLanguage = eLanguage;
        SaveFile();
        BM_SetLangResource();

        for (int i = 0; i < BM_cAtlasSelector.lAtlasSelect.Count; i++)
        {
            if (BM_cAtlasSelector.lAtlasSelect[i].isActiveAndEnabled)
                BM_cAtlasSelector.lAtlasSelect[i].SetSpriteByLang();
        }
        for (int i = 0; i < BM_cFontSelector.lFontSelect.Count; i++)
            BM_cFontSelector.lFontSelect[i].SetFontByLang();
    }

    // 언어별 글자 아틀라스와 폰트
    void BM_SetLangResource()
    {
        textAtlas = Resources.Load<GameObject>(StrbString("Atlas/TextAtlas_", sUserInfo.sConfig.eLanguage)).GetComponent<UIAtlas>();
        fontAtlas = Resources.Load<GameObject>(StrbString("Font/Font_", sUserInfo.sConfig.eLanguage)).GetComponent<UIFont>();
    }
    #endregion

    #region SOUND
    public void BM_PlaySound(int iIndex)
    {
        // Stores the requested music index, or -1 when music is off in the settings.
        iPlayingMusic = sUserInfo.sConfig.bIsPlayMusic ? iIndex : -1;
    }

    public void BM_StopSound(bool bMusic)
    {
        if (bMusic)
            iPlayingMusic = -1;
    }

    public void BM_PlaySoundEf(int iIndex, float fDelay = 0f, bool bOverlap = true)
    {
        // When sound is off, iLastSoundEf keeps its previous value.
        if (sUserInfo.sConfig.bIsPlaySound)
            iLastSoundEf = iIndex;
    }
    #endregion

    #region POPUP
    public void SetSysPopup(bool bShow, string strMsg)
    {
        bSysPopup = bShow;
        strSysPopup = strMsg;
    }

    public void SetSubSysPopup(bool bShow, string strMsg, float fPosX = 0f, float fPosY = 0f)
    {
        bSubSysPopup = bShow;
        strSubSysPopup = strMsg;
    }

    public void SetSubSysPopup2(bool bShow, string strMsg, float fPosX = 0f, float fPosY = 0f)
    {
        bSubSysPopup2 = bShow;
        strSubSysPopup2 = strMsg;
    }

    public void OpenMsgBox(string strTitle, string strMsg, BM_eMsgboxType eMsgType, ButtonCallback param1 = null, ButtonCallback param2 = null)
    {
        // Each call instantiates a new message box under the UI controller, so boxes stack rather
        // than reuse one; both callbacks are handed on unchanged.
        GameObject goMsgBox = Instantiate(Resources.Load<GameObject>("Prefab/Popup_MessageBox"), MonoSingleton<BM_cUIController>.Instance.transform);
        goMsgBox.GetComponent<BM_cMessageBox>().BM_OpenMsgBox(strTitle, strMsg, eMsgType, param1, param2);
    }

    // 씬의 상점 창을 연다 (로비: BM_cUIController.cShopUI, 인게임: BM_cUI_Ingame.goShopUI). 연 버튼/창은 그대로 두고, 상점이 닫히면 그 화면으로 돌아간다
    public void OpenShop(GameObject goCaller)
    {
        // In the 0_InGame scene only the in-game shop is shown; elsewhere the window mode is set
        // to eSHOP before the lobby shop is enabled.
        if (strSceneName == "0_InGame")
        {
            MonoSingleton<BM_cUI_Ingame>.Instance.goShopUI.gameObject.SetActive(true);
            return;
        }
        MonoSingleton<BM_cUIController>.Instance.eCurrentMode = BM_eWindowMode.eSHOP;
        MonoSingleton<BM_cUIController>.Instance.cShopUI.gameObject.SetActive(true);
    }

    // 상점 창이 꺼질 때 (BM_cShopUI.OnDisable): 구매 대기 표시 (BM_BTN_BUY) 를 내린다
    public void CloseShop()
    {
        SetSysPopup(false, string.Empty);
    }
    #endregion

    #region UI
    // UI 파티클: 부모 아래 (fX, fY, fZ)에 fLifeTime 동안
    public IEnumerator BM_CreateUIParticle(int iKind, Transform trParent, float fX, float fY, float fZ, int iSortingOrder, float fLifeTime = 1f, int iLayer = (int)BM_eLayer.UI)
    {
        // The name pads iKind to two digits, so 3 loads Eff_UI_03; the root must carry a Renderer
        // for the sorting order. Being a coroutine, it must be started with StartCoroutine, and it
        // destroys the effect after fLifeTime seconds.
        GameObject goParticle = Instantiate(Resources.Load<GameObject>(StrbString("Eff_Prepebs/UI/Eff_UI_", iKind.ToString("D2"))), trParent);
        goParticle.transform.localPosition = new Vector3(fX, fY, fZ);
        goParticle.transform.localScale = Vector3.one;
        SetLayerRecursive(goParticle, iLayer);
        goParticle.GetComponent<Renderer>().sortingOrder = iSortingOrder;

        yield return new WaitForSeconds(fLifeTime);

        Destroy(goParticle);
    }

    // 16:9 보다 긴 화면은 그만큼 UI 를 늘려 맞춘다 (BM_cGameController.ScreenResize 와 같은 기준)
    public void BM_SetUIResolution()
    {
        // Long side over short side makes orientation irrelevant: 2400x1080 gives 2.22, divided by
        // 1.77 about 1.26, while 4:3 gives 1.33 / 1.77 below 1 and is raised to 1.
        float fRatio = (float)Mathf.Max(Screen.height, Screen.width) / Mathf.Min(Screen.height, Screen.width);
        _ScreenAlginRatio = Mathf.Max(1f, fRatio / 1.77f);
    }

    public static void SetLayerRecursive(GameObject go, int iLayer)
    {
        // Depth first over the whole hierarchy, including inactive children.
        go.layer = iLayer;
        foreach (Transform trChild in go.transform)
            SetLayerRecursive(trChild.gameObject, iLayer);
    }
    #endregion
}
