/*
 * Sets up the controller's in-game runtime state and spawns the effects stored in loaded tile
 * data. GameController_Init allocates the object pools, work buffers, per-stage puzzle tables and
 * hidden helper objects, and resets the play flags. BM_SetEfDataAfterLoad reads m_asTile over the
 * loaded map size and starts one positioned effect coroutine for each nonzero iD0_1 or iD0_2
 * field. It reads m_iMapSizeW, m_iMapSizeH and m_asTile, so it runs only once those hold the
 * loaded map.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Both tile fields use the codes 1 to 4, each picking one of four offsets of 37 units from the
    /// tile origin. A tile with both fields set starts two effects.
    /// </summary>
    void BM_SetEfDataAfterLoad()
    {
        int iPosX;
        int iPosY;
        _sTileInfo sTileInfo;
        
        // iY indexes the first dimension of m_asTile and iX the second, so the array is stored
        // row-major as [row, column].
        for (int iY = 0; iY < m_iMapSizeH; iY++)
        {
            for (int iX = 0; iX < m_iMapSizeW; iX++)
            {
                sTileInfo = m_asTile[iY, iX];
                if (sTileInfo.iD0_1 > 0)
                {
                    // Rows grow downward, so Y is negated. For iX = 2 and iY = 3 the origin is (2
                    // * TILE_SIZE, -3 * TILE_SIZE).
                    iPosX = (iX * TILE_SIZE);
                    iPosY = -(iY * TILE_SIZE);

                    // Codes 1 and 2 shift along Y and codes 3 and 4 shift along X. Any other value
                    // keeps the tile origin.
                    switch (sTileInfo.iD0_1)
                    {
                        case 1:
                            iPosY += 37;
                            break;
                        case 2:
                            iPosY -= 37;
                            break;
                        case 3:
                            iPosX += 37;
                            break;
                        case 4:
                            iPosX -= 37;
                            break;
                    }
                    
                    // The effect index is 42 plus the code minus 1, so codes 1 to 4 give indices
                    // 42 to 45. For example, iD0_1 = 2 gives index 43 at the origin moved down by
                    // 37. A code of 5 would give 46 at the unshifted origin.
                    StartCoroutine(BM_CoStartInGameEf(42 + sTileInfo.iD0_1 - 1, null, -1, -1, iPosX, iPosY, 0f));
                }

                if (sTileInfo.iD0_2 > 0)
                {
                    // The position is rebuilt from the tile origin here, so the iD0_1 offset
                    // applied above does not carry over into this effect.
                    iPosX = (iX * TILE_SIZE);
                    iPosY = -(iY * TILE_SIZE);

                    // Each code moves the opposite way from the iD0_1 switch. Code 1 lowers Y by
                    // 37 here, while for iD0_1 it raises Y by 37.
                    switch (sTileInfo.iD0_2)
                    {
                        case 1:
                            iPosY -= 37;
                            break;
                        case 2:
                            iPosY += 37;
                            break;
                        case 3:
                            iPosX -= 37;
                            break;
                        case 4:
                            iPosX += 37;
                            break;
                    }

                    // Codes 1 to 4 map to effect indices 47 to 50.
                    StartCoroutine(BM_CoStartInGameEf(47 + sTileInfo.iD0_2 - 1, null, -1, -1, iPosX, iPosY, 0f));
                }
            }
        }
    }

    /// <summary>
    /// Allocates everything the game loop uses and clears the game flags. The order matters:
    /// m_iCookieColorCnt is set before m_aiCollectCookieKind is sized from it, and m_v3SetValue is
    /// created before it is reused for the guide and arrow scales.
    /// </summary>
    void GameController_Init()
    {
        //*** Init ***//
        BM_InitSinValue();
        BM_InitIngameCharInfo();

        sIngameBossChar.goCharacter = null;

        m_v3SetValue = new Vector3();
        
            
        m_opCookie = new ObjectPooling();
        // Each pool loads its prefab from Resources, parents the instances under the given
        // transform, and names them with the given prefix, up to its MAX_*_OP_CNT count.
        m_opCookie.OPool_Create(Resources.Load<GameObject>("Prefab/CookieObject"),
                                trCookiePool, ("CookieObject_"), MAX_COOKIE_OP_CNT);

        m_opIngame18Ef = new ObjectPooling();
        m_opIngame18Ef.OPool_Create(Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_018_CookieGet"),
                                trIngameEf18Pool, ("Ingame18Ef_"), MAX_INGAME18EF_OP_CNT);

        m_opIngameObj = new ObjectPooling();
        m_opIngameObj.OPool_Create(Resources.Load<GameObject>("texture/Block/IngameObj"),
                                trIngameObjPool, ("IngameObj_"), MAX_INGAMEOBJ_OP_CNT);

        m_opMapOutline = new ObjectPooling();
        m_opMapOutline.OPool_Create(Resources.Load<GameObject>("texture/Block/A_0000"),
                                trCellRoot, ("MapOutlie_"), MAX_MAPOUTLINE_OP_CNT);

        // Sized by the End member, so there is one slot for each cookie direction listed before
        // End.
        m_iCookieDirAutoMove = new int[(int)_eCookieDir.End];
        m_abChkMatching = new bool[5, 5];
        m_abChkMatchingBase = new bool[5, 5];
        m_abChkMatchingCheck = new bool[5, 5];
        m_strbIngameString = new System.Text.StringBuilder(string.Empty, 64);

        // Counts every declared BM_eCookieColor value, so adding a member to that enum enlarges
        // m_aiCollectCookieKind below.
        m_iCookieColorCnt = System.Enum.GetValues(typeof(BM_eCookieColor)).Length;
        m_lIngameObj = new List<GameObject>();
        // Reads the raw pixel bytes of the texture behind the first cookie sprite, so
        // m_asprCookies needs at least one element at this point.
        m_abyCookieAtlasImgBuff = m_asprCookies[0].texture.GetRawTextureData();
        m_abyImgBuff = new byte[150 * 150];

        m_asCheckCookieHint = new _sCookieHint[MAX_CHECKHINT_ARR_CNT];
        // Each element gets its own 5x5 hint grid, so hint slots never share one array.
        for (int iArr = 0; iArr < MAX_CHECKHINT_ARR_CNT; iArr++)
        {
            m_asCheckCookieHint[iArr].abCookieHint = new bool[5, 5];
        }

        m_aiIngameMoveType = new int[5];
        m_bTimeAttack = false;
        m_fConceptTime = 0.0f;
        // Both concept timers start at zero, which leaves no time limit in place until
        // m_bTimeAttack and the timers are set elsewhere.
        m_fMaxConceptTime = m_fConceptTime;


        m_bGameContinue = false;
        bGameEndLinkMatchAgain = false;
        iExplodeCalCnt = 0;
        bUserTouchingMixCookie = false;
        bCookieWaitMatching = false;
        m_b321ShowDelay = false;
        m_bBossDie = false;
        m_bCheckNoMatchingCookie = false;
        iLoseProCnt = 0;
        m_iPianoEfSndCnt = 0;
        m_lMugInfo = new List<_sMugInfo>();
        m_lMirrorInfo = new List<_sMirrorInfo>();
        m_lArrowInfo = new List<_sArrowInfo>();
        m_lStonePuzObjInfo = new List<_sStonePuzInfo>();
        lMovingCookie = new BetterList<BM_cCookie>();
        lShowtimeExplode = new List<_sShowtimeExplode>();
        m_sCookieHint.abCookieHint = new bool[5, 5];
        m_sTempHint.abCookieHint = new bool[5, 5];
        m_MissionanimClip = Resources.Load<AnimationClip>("AnimationClip/mission_scale");

        m_lUsingCharOrder = new List<int>();
        // Starts at -2 rather than 0, so it cannot match any index of the empty m_lUsingCharOrder
        // list.
        m_iCurUsingCharOrder = -2;

        afSpawnSpeeds = new float[100, 3]; //일단 100라인, 가로 3개
        abSpawnStop = new bool[100]; //일단 100라인
        m_sSpawnRatio = new _sSpawnRatio();

        m_sSpawnRatio.aiRatio = new int[SPAWNRATIO_H, SPAWNRATIO_W];
        m_lSpreadMilk = new List<_sSpreadMilk>();
        m_iStartTile1 = m_iStartTile2 = 0;
        iGameEnd = 0;
        fShowCookieHintTime = 0.0f;
        iCheckHintCnt = 0;
        goCookieHint = new GameObject[16];

        m_bCheckFlag = new bool[9, 9]; //비어있는 타일

        m_abChkShuffling = new bool[9, 9]; // 특수 쿠키 보호 배열
        m_aiChkShufflingCnt = new int[SPAWNRATIO_W];

        m_aiCurMissionCnt = new int[MAX_MISSION_MAP_CNT];
        m_bCheckGameEnd = false;
        m_bMissionSettingMoveMap = false;
        m_bMovingMap = false;
        m_bShowMission = false;
        m_bUsingCharSkill = false;
        m_bMovingStartMapPos = false;
        m_bChkMovingCookieCnt = 0;
        m_iMovingMapPosIndex = 0;
        m_aiSetBossArrIdx = new int[MAX_MISSION_MAP_CNT];
        m_lMapOutLine = new List<GameObject>();
        m_asDuckInfo = new _sDuckInfo[10];
        m_lVolcaChocoInfo = new List<_sVolcaChocoInfo>();
        m_lVolcaChocoCheck = new List<_sVolcaChocoCheck>();
        m_lVolcaChocoRemove = new List<_sPos>();
        m_lSlotMachineInfo = new List<_sSlotMachineInfo>();
        m_lCheckPos = new List<_sPos>();
        m_lCheckIdx = new List<int>();

        m_agoRainbowCenter = new GameObject[BM_Max_Rainbow_Center];
        m_iRainbowCenterIndex = 0;

        m_bPuzzleMap = false;
        // The array holds lists, and every [stage, kind] cell starts null, so each cell gets its
        // own empty list here.
        m_alPuzInfo = new List<_sPuzzleInfo>[eC_MaxStage, BM_Max_PuzzleItemKind];
        for (int iStage = 0; iStage < eC_MaxStage; iStage++)
        {
            for (int iType = 0; iType < BM_Max_PuzzleItemKind; iType++)
            {
                m_alPuzInfo[iStage, iType] = new List<_sPuzzleInfo>();
            }
        }

        m_asPipeInfo = new _sPipeInfo[eC_MaxStage];
        for (int iStage = 0; iStage < eC_MaxStage; iStage++)
        {
            m_asPipeInfo[iStage] = new _sPipeInfo();
        }

        m_alPuzzleRoot = new BetterList<_sPuzzleRootInfo>[eC_MaxStage, BM_Max_PuzzleItemKind];
        for (int iStage = 0; iStage < eC_MaxStage; iStage++)
        {
            for (int iType = 0; iType < BM_Max_PuzzleItemKind; iType++)
            {
                m_alPuzzleRoot[iStage, iType] = new BetterList<_sPuzzleRootInfo>();
            }
        }

        m_PuzzleRootManager = new _sPuzzleRootManager[eC_MaxStage];
        for (int iStage = 0; iStage < eC_MaxStage; iStage++)
        {
            // The element fields are assigned through the array without constructing the element
            // first, so each stage's value-type entry is filled in place. Every per-kind array has
            // BM_Max_PuzzleItemKind entries, and asPuzPassMilk adds MAX_PUZZLE_ORDER slots per
            // kind.
            m_PuzzleRootManager[iStage].abPRManagerReverseMilk = new bool[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].aiPRManagerMilkPassProcCnt = new int[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].aiPRManagerMilkAniCnt = new int[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].aiPRManagerMilkAniCurOrder = new int[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].aiPRManagerPreOpenIndex = new int[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].aiPRManagerOpenIndex = new int[BM_Max_PuzzleItemKind];
            m_PuzzleRootManager[iStage].asPuzPassMilk = new _sPuzzlePassMilk[BM_Max_PuzzleItemKind, MAX_PUZZLE_ORDER];

            for (int iType = 0; iType < BM_Max_PuzzleItemKind; iType++)
            {
                for (int iOrder = 0; iOrder < MAX_PUZZLE_ORDER; iOrder++)
                {
                    m_PuzzleRootManager[iStage].asPuzPassMilk[iType, iOrder] = new _sPuzzlePassMilk();
                }
            }
        }
        m_asprPuzzleMilkAni = null;
        m_bPuzzleTcMoveAni = false;

        m_bBossShowScn = false;
        m_bPRMCheckBossCrazy = false;

        // This depends on m_iCookieColorCnt, which was set above, so it holds one counter per
        // cookie color.
        m_aiCollectCookieKind = new int[m_iCookieColorCnt];

        // Creates 13 x 13 = 169 inactive copies of m_goBlocks under trEtc on the TILE layer, all
        // built once here ahead of use.
        m_agoHideBlock = new GameObject[13, 13];
        for (int iY = 0; iY < 13; iY++)
        {
            for (int iX = 0; iX < 13; iX++)
            {
                m_agoHideBlock[iY, iX] = Instantiate(m_goBlocks);
                m_agoHideBlock[iY, iX].name = "HideBlock";
                m_agoHideBlock[iY, iX].layer = (int)BM_eLayer.TILE;
                m_agoHideBlock[iY, iX].transform.parent = trEtc;
                m_agoHideBlock[iY, iX].GetComponent<SpriteRenderer>().sortingOrder = (int)eSortingOrder.HideBlockBack;    //다운으로 셋팅해 놓고 호출할 때 변경
                m_agoHideBlock[iY, iX].SetActive(false);
            }
        }

        goTileGuide = new GameObject("TileGuide");
        goTileGuide.transform.parent = trEtc;
        // m_v3SetValue is a shared scratch vector. It is set to unit scale right before each use,
        // because other code may have left a different value in it.
        m_v3SetValue.Set(1f, 1f, 1f);
        goTileGuide.transform.localScale = m_v3SetValue;
        goTileGuide.transform.localPosition = Vector3.zero;
        // Requires m_asprBlocks to have more than 145 entries. The guide is drawn two steps below
        // TopPipeHeadBack.
        goTileGuide.AddComponent<SpriteRenderer>().sprite = m_asprBlocks[145]; //가이드가 머리
        goTileGuide.GetComponent<SpriteRenderer>().sortingOrder = (int)eSortingOrder.TopPipeHeadBack - 2;
        goTileGuide.SetActive(false);

        m_asTileDirArrow = new _sPos[MAX_TILEDIRARROW];
        m_agoTileDirArrow = new GameObject[MAX_TILEDIRARROW];
        // There are MAX_TILEDIRARROW arrows, each paired with an _sPos at the same index. They use
        // sprite 185 and are drawn one step below TopPipeHeadBack, which puts them above the tile
        // guide, and they start hidden.
        for (int iIdx = 0; iIdx < MAX_TILEDIRARROW; iIdx++)
        {
            m_asTileDirArrow[iIdx] = new _sPos();
            m_agoTileDirArrow[iIdx] = new GameObject("TileDirArrow_" + iIdx);
            m_agoTileDirArrow[iIdx].transform.parent = trEtc;
            m_v3SetValue.Set(1f, 1f, 1f);
            m_agoTileDirArrow[iIdx].transform.localScale = m_v3SetValue;
            m_agoTileDirArrow[iIdx].transform.localPosition = Vector3.zero;
            m_agoTileDirArrow[iIdx].AddComponent<SpriteRenderer>().sprite = m_asprBlocks[185]; //방향 화살표
            m_agoTileDirArrow[iIdx].GetComponent<SpriteRenderer>().sortingOrder = (int)eSortingOrder.TopPipeHeadBack - 1;
            m_agoTileDirArrow[iIdx].SetActive(false);
        }
    }

}
