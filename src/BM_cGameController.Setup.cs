/*
 * Prepares a play session: BM_SettingGameController picks the stage number, reads that stage's
 * game data from the app controller, sizes and builds the board, sets the camera and UI, and then
 * starts the coroutines that run the mission. BM_CreateMapObject builds a grid of tile objects,
 * each holding a stack of sprite layers whose renderers and transforms are kept in m_asBlockObj,
 * plus a fixed 9x9 grid of animated temporary layers in m_asTempBlockObj. The order of steps
 * matters: the map size must be known before the grid is built, and the spawn tables are reset
 * before the game-start coroutine begins. BM_CheckWhileCnt is a shared loop guard that counts
 * calls in m_iRunCnt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Guard for loops: each call adds one to m_iRunCnt, and once the count passes 9999 it clears
    /// m_bRunCntCheck, logs an error and returns true so the caller can stop. This method never
    /// resets m_iRunCnt, so after the limit every later call also returns true.
    /// </summary>
    private bool BM_CheckWhileCnt()
    {
        this.m_iRunCnt = this.m_iRunCnt + 1;
        if (this.m_iRunCnt > 9999)
        {
            this.m_bRunCntCheck = false;
            Debug.Log("에러!!!! while()에서 돌려야할 횟수가 너무 많음");
            return true;
        }
        return false;
    }

    // 맵오브젝트 생성하기 블록
    private void BM_CreateMapObject(int iMapW, int iMapH)
    {
        int i, j, k;
        // The grid is indexed [row, column], so iMapH comes first; _sBlockInfo is a struct, so its
        // fields are set in place through the array element.
        this.m_asBlockObj = new _sBlockInfo[iMapH, iMapW];

        for (i = 0; i < iMapH; i++)
        {
            for (j = 0; j < iMapW; j++)
            {
                this.m_asBlockObj[i, j].asprrdrLayer = new SpriteRenderer[5];	// 이미지스프라이츠
                this.m_asBlockObj[i, j].atrLayer = new Transform[5];			// 해당 오브젝트의 초기 트렌스폼값 (중심점)
                // The one shared StringBuilder is emptied and reused to build each name, giving
                // names such as "Tile[2,3]" for row 2, column 3.
                this.m_strbIngameString.Remove(0, this.m_strbIngameString.Length);
                this.m_strbIngameString.Append("Tile[");
                this.m_strbIngameString.Append(i);
                this.m_strbIngameString.Append(",");
                this.m_strbIngameString.Append(j);
                this.m_strbIngameString.Append("]");
                this.m_asBlockObj[i, j].goBlock = new GameObject(this.m_strbIngameString.ToString());	// 보드판스프라이츠
                this.m_asBlockObj[i, j].goBlock.transform.parent = this.trCellRoot;
                this.m_asBlockObj[i, j].goBlock.transform.localPosition = Vector3.zero;

                // 레이어1
                GameObject goLayer0 = (GameObject)Instantiate(this.m_goBlocks);// баз объекты
                goLayer0.name = "Layer0";
                goLayer0.transform.parent = this.m_asBlockObj[i, j].goBlock.transform;
                // Column j becomes x and row i becomes a negative y, so rows run downward; with a
                // TILE_SIZE of 1, cell [2,3] sits at (3, -2, 1).
                this.m_v3SetValue.Set(j * TILE_SIZE, -i * TILE_SIZE, 1f);
                goLayer0.transform.localPosition = this.m_v3SetValue;
                // Only the bottom layer gets the touch component and a collider, so taps are found
                // through Layer0, which stores its column as iBlockBaseX and its row as
                // iBlockBaseY.
                BM_cBlockTouch goLayerTch = goLayer0.AddComponent<BM_cBlockTouch>();// сенсорный объект
                this.m_v3SetValue.Set(TILE_SIZE, TILE_SIZE, 1f);
                goLayer0.AddComponent<BoxCollider>().size = this.m_v3SetValue;
                goLayerTch.iBlockBaseX = j;
                goLayerTch.iBlockBaseY = i;
                // Within a layer, each row adds 50 and each column adds 1, so later rows draw
                // above earlier ones; the order stays unique per cell while the map is under 50
                // columns wide.
                goLayer0.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j;

                // 레이어3
                GameObject goLayer2 = (GameObject)Instantiate(this.m_goBlocks);// объект на базе
                goLayer2.name = "Layer2";
                goLayer2.transform.parent = this.m_asBlockObj[i, j].goBlock.transform;
                // The +5000, +10000 and +15000 offsets place each layer above every cell of the
                // layer below, as long as row*50+column stays under 5000.
                goLayer2.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j + 5000;

                // 레이어5
                GameObject goLayer4 = (GameObject)Instantiate(this.m_goBlocks);// объект на объекте на базе
                goLayer4.name = "Layer4";
                goLayer4.transform.parent = this.m_asBlockObj[i, j].goBlock.transform;
                goLayer4.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j + 10000;

                // 레이어7
                GameObject goLayer6 = (GameObject)Instantiate(this.m_goBlocks);// еще объект на еще одном объекте на базе
                goLayer6.name = "Layer6";
                goLayer6.transform.parent = this.m_asBlockObj[i, j].goBlock.transform;
                goLayer6.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j + 15000;

                // 레이어8 우유 Слой 8 молоко
                GameObject goLayer7 = (GameObject)Instantiate(this.m_goBlocks);// объект на базе
                goLayer7.name = "LayerMilkSha";
                goLayer7.transform.parent = this.m_asBlockObj[i, j].goBlock.transform;
                // This layer uses a fixed sorting order, the same for every cell, instead of the
                // per-cell scheme used by the other layers.
                goLayer7.GetComponent<Renderer>().sortingOrder = -15090;
                goLayer7.GetComponent<SpriteRenderer>().sprite = this.m_asprBlocks[146];
                // goBlock is new and its only children are the five layers, added in this order,
                // so GetChild(k) matches asprrdrLayer[k] below: 0 is Layer0, and 4 is the milk
                // layer.
                for ( k = 0; k < 5; k++)
                {
                    this.m_asBlockObj[i, j].atrLayer[k] = this.m_asBlockObj[i, j].goBlock.transform.GetChild(k);
                }

                this.m_asBlockObj[i, j].asprrdrLayer[0] = goLayer0.GetComponent<SpriteRenderer>();
                this.m_asBlockObj[i, j].asprrdrLayer[1] = goLayer2.GetComponent<SpriteRenderer>();
                this.m_asBlockObj[i, j].asprrdrLayer[2] = goLayer4.GetComponent<SpriteRenderer>();
                this.m_asBlockObj[i, j].asprrdrLayer[3] = goLayer6.GetComponent<SpriteRenderer>();
                this.m_asBlockObj[i, j].asprrdrLayer[4] = goLayer7.GetComponent<SpriteRenderer>();
            }
        }

        // 임시
        this.m_asTempBlockObj = new _sBlockInfo[9, 9];

        for (i = 0; i < 9; i++)
        {
            for (j = 0; j < 9; j++)
            {
                this.m_asTempBlockObj[i, j].asprrdrLayer = new SpriteRenderer[2];	// 이미지스프라이츠
                this.m_asTempBlockObj[i, j].atrLayer = new Transform[2];			// 해당 오브젝트의 초기 트렌스폼값 (중심점)
                this.m_strbIngameString.Remove(0, this.m_strbIngameString.Length);
                this.m_strbIngameString.Append("TileTemp[");
                this.m_strbIngameString.Append(i);
                this.m_strbIngameString.Append(",");
                this.m_strbIngameString.Append(j);
                this.m_strbIngameString.Append("]");
                this.m_asTempBlockObj[i, j].goBlock = new GameObject(this.m_strbIngameString.ToString());	// 보드판스프라이츠
                this.m_asTempBlockObj[i, j].goBlock.transform.parent = this.trCellRoot;
                this.m_asTempBlockObj[i, j].goBlock.transform.localPosition = Vector3.zero;

                // 레이어 10
                GameObject goLayer7 = (GameObject)Instantiate(this.m_goBlocks);
                goLayer7.name = "Layer7";
                goLayer7.transform.parent = this.m_asTempBlockObj[i, j].goBlock.transform;
                // The +17500 and +20000 offsets place these layers above all four board layers.
                goLayer7.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j + 17500;

                // 레이어 11
                GameObject goLayer8 = (GameObject)Instantiate(this.m_goBlocks);
                goLayer8.name = "Layer8";
                goLayer8.transform.parent = this.m_asTempBlockObj[i, j].goBlock.transform;
                goLayer8.GetComponent<Renderer>().sortingOrder = BLOCK_SORTINGORDER_S + i * 50 + j + 20000;



                for (k = 0; k < 2; k++)
                {
                    this.m_asTempBlockObj[i, j].atrLayer[k] = this.m_asTempBlockObj[i, j].goBlock.transform.GetChild(k);
                    // Each temporary layer gets an Animation holding m_animClipTempBlock under its
                    // own name, so it can later be played by that name.
                    this.m_asTempBlockObj[i, j].atrLayer[k].gameObject.AddComponent<Animation>();
                    this.m_asTempBlockObj[i, j].atrLayer[k].GetComponent<Animation>().AddClip(this.m_animClipTempBlock, this.m_animClipTempBlock.name);
                }

                this.m_asTempBlockObj[i, j].asprrdrLayer[0] = goLayer7.GetComponent<SpriteRenderer>();
                this.m_asTempBlockObj[i, j].asprrdrLayer[1] = goLayer8.GetComponent<SpriteRenderer>();

                for (k = 0; k < 2; k++)
                {
                    // Temporary layers start hidden.
                    this.m_asTempBlockObj[i, j].atrLayer[k].gameObject.SetActive(false);
                }

            }
        }

        // These tables share the board size [iMapH, iMapW]; the milk table has two planes of that
        // size.
        this.m_asTile = new _sTileInfo[iMapH, iMapW];

        this.m_acCookie = new BM_cCookie[iMapH, iMapW];

        this.m_aiCheckSpreadMilk = new int[2, iMapH, iMapW];
    }

    private void BM_SettingGameController()
    {
        if (this._TestMode)
        {
            // Test mode overwrites the player's gem count.
            MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem = 1000000;
        }
        if (!this._PVPMode)
        {
            // PVP mode turns on if either the inspector flag or the app controller's PVP flag is
            // set.
            this._PVPMode = MonoSingleton<BM_cAppController>.Instance._PVPPlay;
        }

        this._PVPStageProcess = 0;

        #region 인게임 번호 세팅하기
        if (this._PVPMode)
        {
            if (this._TestMode)
            {
                for (int i = 0; i < 3; i++)
                {
                    int iStageIdx = 0;

                    // Test PVP stage numbers are coded in hundreds and turned into stage indexes:
                    // 105 gives 105-100-1 = 4, 215 gives 215-200+29 = 44, and 310 gives 310-300+59
                    // = 69.
                    if (this._TestPVPStage[i] < 200)
                    {
                        // 일반
                        iStageIdx = this._TestPVPStage[i] - 100 - 1;
                    }
                    else if (this._TestPVPStage[i] < 300)
                    {
                        // 미드
                        iStageIdx = this._TestPVPStage[i] - 200 + 29;
                    }
                    else
                    {
                        // 하드
                        iStageIdx = this._TestPVPStage[i] - 300 + 59;
                    }

                    ISingleton<BattleManager>.Instant._PlayStage[i] = iStageIdx;
                }
            }
            // A PVP session starts on the first of the three stages held by BattleManager.
            this.m_iIngameStageNum = ISingleton<BattleManager>.Instant._PlayStage[0];
        }
        else
        {
            if (this._TestMode)
            {
                // _TestStage counts from 1, while stage indexes count from 0.
                this.m_iIngameStageNum = this._TestStage - 1;
            }
            else
            {
                this.m_iIngameStageNum = MonoSingleton<BM_cAppController>.Instance.iSelStageNum;
            }
        }

        this.m_iIngameMapNum = 0;
        #endregion

        // 팝업 모드 세팅
        //+++++++++++++++++++++++++++++++++++++++++++
        StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode((this._PVPMode ? BM_cUI_Ingame._UI_ModeState.PVP_VS : BM_cUI_Ingame._UI_ModeState.Ingame_Idle), true));
        MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem);
        MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
        // The label shows the stage number counting from 1.
        MonoSingleton<BM_cUI_Ingame>.Instance.lbStageNum.strText = (this.m_iIngameStageNum + 1).ToString();
        //-------------------------------------------

        int iBackImgNum = 0;

        #region 스테이지 정보 가져오기
        if (this._PVPMode)
        {
            // PVP and normal stages are read from separate tables in the app controller, both
            // indexed by m_iIngameStageNum.
            this.m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asPVPGameManager[this.m_iIngameStageNum];

            MonoSingleton<BM_cUI_Ingame>.Instance._PVPProgress0.Open(ISingleton<BattleManager>.Instant._Player0);
            MonoSingleton<BM_cUI_Ingame>.Instance._PVPProgress1.Open(ISingleton<BattleManager>.Instant._Player1);
        }
        else
        {
            this.m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asGameManager[this.m_iIngameStageNum];
        }

        iBackImgNum = this.m_sGameManager.iBackImgNum;
        _sGameManager sGameManager = this.m_sGameManager;
        this.m_iMissionKind = sGameManager.iMissionKind;
        Debug.Log("m_iMissionKind : " + this.m_iMissionKind);

        MonoSingleton<BM_cUI_Ingame>.Instance.SetPopup();
        #endregion

        // 맵오브젝트 생성하기
        this.m_iMapSizeH = sGameManager.iMapSizeH + 1;
        // The board is one cell larger than the stored size in each direction, and
        // BM_CreateMapObject uses this larger size.
        this.m_iMapSizeW = sGameManager.iMapSizeW + 1;
        this.BM_CreateMapObject(this.m_iMapSizeW, this.m_iMapSizeH);

        // 미션 정보 세팅
        int iDivisor = 1;
        for (int i = 0; i < 5; i++)
        {
            // Splits iMissionSubKind into its five lowest decimal digits, least significant first:
            // 30201 gives 1, 0, 2, 0, 3.
            this.m_aiIngameMoveType[i] = (sGameManager.iMissionSubKind / iDivisor) % 10;
            iDivisor = iDivisor * 10;
        }

        #region UI 세팅
        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetBGStage(iBackImgNum);
        #endregion

        #region 맵정보 세팅

        // 총 이동 횟수
        this.m_iMaxMoveCnt = sGameManager.iMoves;
        // The move counter starts full and counts down from the stage's move limit.
        this.m_iMoveCnt = this.m_iMaxMoveCnt;

        #region 밸런스 개선 기간
        if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
        {
            // When the app controller's m_bTestLvBlc flag is set, the stage's move limit is
            // replaced with 1000.
            this.m_iMaxMoveCnt = this.m_iMoveCnt = 1000;
        }
        #endregion

        this.m_iGameScore = 0;
        this.m_iAutoMatchingCnt = 0;
        // -1 marks the end-of-game matching count as not yet started.
        this.m_iGameEndAutoMatchingCnt = -1;

        // 맵 데이터 세팅
        this.BM_SettingMapData();
        this.BM_SettingMapConceptData();

        // 바깥테두리
        this.BM_Setting_MapOutLine();

        // 과자 나올 확률 세팅
        this.BM_SettingCookieSpawnRatio();

        // 맵개수에 따라 카메라위치 움직임
        this.m_iIngameMaxMapNum = 0;
        // Counts the map sections as the rows of aiCamPos whose first value is above zero.
        for (int i = 0; i < 5; i++)
        {
            if (sGameManager.aiCamPos[i, 0] > 0)
            {
                this.m_iIngameMaxMapNum++;
            }
        }

        // With one section, or in a boss fight, the camera starts on section 0 and play is
        // prepared at once.
        if (this.m_iIngameMaxMapNum == 1 || this.m_iMissionKind == (int)KindAIData.AIData_EnumConceptKind.BossFight)
        {
            this.m_bMovingStartMapPos = false;
            this.m_iMovingMapPosIndex = 0;
            this.BM_MapCameraSetPos(sGameManager.aiCamPos[this.m_iIngameMapNum, 0], sGameManager.aiCamPos[this.m_iIngameMapNum, 1]);

            // The mission info panel is shown only when no intro talk starts for this stage; boss
            // fights get neither.
            if (this.m_iMissionKind != (int)KindAIData.AIData_EnumConceptKind.BossFight && !MonoSingleton<BM_cUI_Ingame>.Instance.cIngameTalk.BM_StartTalk(this.m_iIngameStageNum))
            {
                StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
            }
            // Invoke calls the method by its name as a string, so renaming
            // InvDelayBM_CheckMapTimeAttack or MovingMapDelay breaks these calls without a compile
            // error.
            Invoke("InvDelayBM_CheckMapTimeAttack", 0.1f);
            SetMatchingAllCookie();
        }
        else
        {
            this.m_bMovingStartMapPos = true;
            // With several sections, the camera starts on the last one; the index is then lowered
            // by one, so MovingMapDelay can step back toward section 0.
            this.m_iMovingMapPosIndex = this.m_iIngameMaxMapNum - 1;
            this.BM_MapCameraSetPos(sGameManager.aiCamPos[this.m_iMovingMapPosIndex, 0], sGameManager.aiCamPos[this.m_iMovingMapPosIndex, 1]);
            this.m_iMovingMapPosIndex--;

            this.m_bMovingMap = true;
            Invoke("MovingMapDelay", 0.5f);
        }
        #endregion

        // 스테이지 종류 세팅하기
        this.Setting_StageKind(0, this.m_iMissionKind);

        // 과자 개수 세기
        this.m_aiCookieKindData = new int[this.m_iCookieColorCnt + 1];	// 필드에 있는 모든 종류의 과자 개수 20150421
        // Both tables have one slot more than the m_iCookieColorCnt value set by the calls above.
        this.m_aiShufflingCookieKindCnt = new int[this.m_iCookieColorCnt + 1];

        #region 과자 생성해 놓기
        this.BM_SettingCreateCookie();
        #endregion

        #region 과자 스폰 스피드 초기화
        // 스폰 초기화 : fSpeed, fMove, fJump
        Array.Clear(this.afSpawnSpeeds, 0, 10 * 10 * 3);
        // 스폰 정지 초기화 : bSpawnStop
        Array.Clear(this.abSpawnStop, 0, 100);
        #endregion

        MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount(this.m_iMoveCnt);
        MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage((-1f), 0f);

        for (int i = 0; i < 100; i++)
        {
            this.afSpawnSpeeds[i, 0] = 10f;
            this.afSpawnSpeeds[i, 1] = 0f;
            this.afSpawnSpeeds[i, 2] = 0f;
        }
        // Play stays off here, except in a boss fight, where it is turned on at once.
        this.bPlayGame = false;

        if (this.m_iMissionKind == (int)KindAIData.AIData_EnumConceptKind.BossFight)
        {
            this.bPlayGame = true;
        }

        #region 배경 이미지 컨셉에 맞게 세팅하기
        this.BM_SetBgIngame();
        #endregion

        #region 튜토리얼 체크
        MonoSingleton<TutorialControl>.Instance.Check();
        #endregion

        this.m_bUsingMilk = false;

        // 미션 종류 세팅
        switch (this.m_iMissionKind)
        {
            // Each mission kind starts its own coroutines; the milk process runs in both the
            // duck-and-milk and the boss modes, and any other kind starts none here.
            case (int)KindAIData.AIData_EnumConceptKind.SaveDuck: StartCoroutine(this.BM_CoProcess_SaveDuck()); break;
            case (int)KindAIData.AIData_EnumConceptKind.GetDuckAndSpreadMilk: StartCoroutine(this.BM_CoProcess_MixDuck()); StartCoroutine(this.BM_CoProcess_Milk()); break;
            case (int)KindAIData.AIData_EnumConceptKind.CollectCookie: StartCoroutine(this.BM_CoProcess_CollectCookie()); break;
            case (int)KindAIData.AIData_EnumConceptKind.WaterDrop: StartCoroutine(this.BM_CoProcess_WaterDrop()); break;
            case (int)KindAIData.AIData_EnumConceptKind.BossFight: StartCoroutine(this.BM_CoProcess_Boss()); StartCoroutine(this.BM_CoProcess_Milk()); StartCoroutine(this.BM_CoProcess_BossAutoMove()); StartCoroutine(BM_CoProcessCharBossSkill()); break;
        }

        // 게임 시작 코루틴
        StartCoroutine(this.StartSetting());

        // 과자 셔플 체크
        StartCoroutine(this.BM_CoCheckCookieHint());

        StartCoroutine(this.BM_CoCheckShowTileDir());

        // 특수과자 폭발처리
        StartCoroutine(this.BM_CoProcess_ExplodeSpecialCookie());

        // 게임 종료 시점 특수과자 폭발처리
        StartCoroutine(this.BM_CoProcessGameEndRemoveSpecialCookie());

        StartCoroutine(this.BM_CoProcess_DontMoveCookieShow());

        // Loads data with argument 1, and then applies the effect data that depends on it.
        this.BM_GameController_LoadData(1);
        this.BM_SetEfDataAfterLoad();
    }
    //------------------------------------------------------------------------------------------
}
