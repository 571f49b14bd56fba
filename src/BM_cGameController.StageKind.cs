/*
 * Sets up and refreshes each brick type's mission state on the game controller, and builds the
 * sprite objects for spreading milk. Setting_StageKind has two modes. With iCallPos 0 it reads the
 * packed decimal fields of m_sGameManager to place ducks into the ten shared m_asDuckInfo slots,
 * fill per-map counts in m_aiCurMissionCnt and total them in m_iMaxMissionCnt. With any other
 * iCallPos it acts on running play, either loading the boss character or switching the current and
 * success milk indexes. The runtime NORMAL path calls back into the setup mode, and the runtime
 * MIX path calls the runtime COOKIE_BOSS path; BM_CreateSpreadMilkObj places one milk tile, using
 * BM_SetSpriteMovingMilk to cut a square texture out of the cookie atlas byte buffer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// Dispatches first on iCallPos and then on iMsKind; a kind missing from the chosen switch does
    /// nothing. Both branches write shared controller fields instead of returning a result, so
    /// callers read m_iMaxMissionCnt, m_aiCurMissionCnt, m_asDuckInfo or sIngameBossChar
    /// afterwards.
    /// </summary>
    public void Setting_StageKind(int iCallPos, int iMsKind) // brick             0:일반 1:쿠키+보스 2:결합 3:섞기 4:캣치쿠키 5:모으기 6:협력이벤트
    {
        // Any value other than 0 takes the runtime branch below, not only 1.
        if (iCallPos == 0)                    // 0:인게임 초기화 부분에서 미션 세팅하여 버튼으로 찍어주는 파트
        {                                     // 1:미션클리어 카운트 부분에서 게임 상태를 보고 미션을 수행하는 파트
            switch (iMsKind)
            {
                case (int)BM_eBrickType.NORMAL: // ingame
                    {
                        m_bBossShowScn = false;
                        // m_iIngameStageNum indexes ArrsStageProgress directly, so it must be a
                        // valid zero-based index into that array.
                        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[m_iIngameStageNum].iGetScore > 0 ||
                            MonoSingleton<BM_cAppController>.Instance.sUserInfo.ArrsStageProgress[m_iIngameStageNum].iGetStar > 0)
                        {
                            // 1스테이지를 꺠더라도 보스스테이지는 꺠서온다고 칠수없기 때문에 ㅇㅅㅇ 클리어했을 시에만 보스타임보여줌 ㅇㅅㅇ
                            m_bBossShowScn = true;
                        }
                        break;
                    }
                case (int)BM_eBrickType.COMBINE: //_eBrickType.COMBINE
                    {
                        // RndTileList is reused for every map and size and is cleared before each
                        // candidate scan, so it only holds the anchors for the current size.
                        List<int[]> RndTileList = new List<int[]>();
                        _sGameManager sMan = m_sGameManager;
                        // The total is rebuilt from zero, while the per-map counts are zeroed one
                        // map at a time inside the loop.
                        m_iMaxMissionCnt = 0;

                        for (int i = 0; i < MAX_MISSION_MAP_CNT; i++)
                        {
                            m_aiCurMissionCnt[i] = 0;
                            int iImgN = 0;
                            // Map i takes decimal digit i of iNum4, counted from the ones digit,
                            // as its duck image number; e.g. iNum4 = 31 gives 1 for map 0, 3 for
                            // map 1 and 0 for every later map.
                            switch (i)
                            {
                                case 0:
                                    {
                                        iImgN = sMan.iNum4 % 10;
                                        break;
                                    }
                                case 1:
                                    {
                                        iImgN = (sMan.iNum4 / 10) % 10;
                                        break;
                                    }
                                case 2:
                                    {
                                        iImgN = (sMan.iNum4 / 100) % 10;
                                        break;
                                    }
                                case 3:
                                    {
                                        iImgN = (sMan.iNum4 / 1000) % 10;
                                        break;
                                    }
                                case 4:
                                    {
                                        iImgN = (sMan.iNum4 / 10000) % 10;
                                        break;
                                    }
                            }
                            // The C# remainder keeps the dividend's sign, so a negative iNum4 such
                            // as -1 yields -1 for map 0 (while -1 / 10 is 0 for later maps); that
                            // -1 becomes image 1.
                            if (iImgN == -1)
                            {
                                iImgN = 1;
                            }
                            // A negative camera coordinate ends the whole map loop, not just this
                            // map, so later maps are neither reset nor counted, and
                            // Setting_SaveDuckFnCombine is not called for this map or any later
                            // one.
                            if (sMan.aiCamPos[i, 0] < 0 || sMan.aiCamPos[i, 1] < 0)
                            {
                                break;
                            }
                            // The 9 by 9 scan window starts 4 cells before each camera coordinate,
                            // so the camera position is its centre; with aiCamPos[i,0] = 10 the
                            // outer index runs 6 to 14. Nothing clamps it, so the camera position
                            // must lie at least 4 cells from each edge of m_asTile.
                            int iArrTempY = sMan.aiCamPos[i, 1] - 4;
                            int iArrTempX = sMan.aiCamPos[i, 0] - 4;
                            //tile이 포장돼있는 칸의 처음좌표설정
                            for (int j = 1; j <= 5; j++)
                            {
                                int DuckCount = -1;
                                // j is the duck's side length in tiles. iNumPow and inumRange pick
                                // its count out of the map's iType value: two digits each for
                                // sizes 1 and 2, one digit each for sizes 3 to 5. iNumPow comes
                                // out as 1, 100, 10000, 100000 and 1000000 for j = 1 to 5; e.g.
                                // iType1 = 1020304 gives 4 ducks of size 1, 3 of size 2, 2 of size
                                // 3, none of size 4 and 1 of size 5.
                                int iNumPow = 1;
                                for (int z = 1; z < j; z++)
                                {
                                    if (z <= 2)
                                    {
                                        iNumPow *= 100;
                                    }
                                    else
                                    {
                                        iNumPow *= 10;
                                    }
                                }
                                int inumRange;
                                if (j <= 2)
                                {
                                    inumRange = 100;
                                }
                                else
                                {
                                    inumRange = 10;
                                }
                                // Maps 0 to 4 read iType1 to iType5 in order; for any map index
                                // above 4 DuckCount stays -1 and every size is skipped.
                                switch (i)
                                {
                                    case 0:
                                        {
                                            DuckCount = ((sMan.iType1) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 1:
                                        {
                                            DuckCount = ((sMan.iType2) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 2:
                                        {
                                            DuckCount = ((sMan.iType3) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 3:
                                        {
                                            DuckCount = ((sMan.iType4) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 4:
                                        {
                                            DuckCount = ((sMan.iType5) / iNumPow) % inumRange;
                                            break;
                                        }
                                }

                                // Zero or negative counts skip this size; a negative iType value
                                // also lands here because its remainders are not positive.
                                if (DuckCount <= 0)
                                {
                                    continue;
                                }
                                // The count is added before any tile is checked, so it still
                                // counts toward the mission total when the map has no matching
                                // tiles or the placement loop stops early.
                                m_aiCurMissionCnt[i] += DuckCount;

                                RndTileList.Clear();
                                // Candidate anchors are tiles whose i2M_123 equals the current
                                // size j. Each is stored as {inner index, outer index}, and these
                                // become iDuckTileX and iDuckTileY.
                                for (int iY = iArrTempX; iY < iArrTempX + 9; iY++)
                                {
                                    for (int iX = iArrTempY; iX < iArrTempY + 9; iX++)
                                    {
                                        _sTileInfo sTile = m_asTile[iY, iX];
                                        if (sTile.i2M_123 == j)
                                        {
                                            RndTileList.Add(new int[] { iX, iY });
                                        }
                                    }
                                }
                                // With no matching tile this size is skipped and nothing is
                                // placed.
                                if (RndTileList.Count == 0)
                                {
                                    continue;
                                }
                                // When the map has fewer anchors than the data asks for, the log
                                // fires and the break leaves the size loop, so larger sizes on
                                // this map are not placed either.
                                if (RndTileList.Count < DuckCount)
                                {
                                    Debug.Log("버그!!![미션 데이터 세팅] 해당 맵에 세팅된 미션 개수보다 메니져에 세팅된 개수가 많음 : " + i);
                                    break;
                                }
                                // Placement starts at a random anchor and then walks the list in
                                // order, wrapping at the end, so the chosen anchors form a run
                                // starting at that random position.
                                int iRndIdx = UnityEngine.Random.Range(0, RndTileList.Count);

                                // m_iRunCnt and m_bRunCntCheck are set before every placement loop
                                // for BM_CheckWhileCnt. When that call returns true the loop stops
                                // even with ducks left unplaced, which matters because DuckCount
                                // only drops on a successful placement.
                                m_iRunCnt = 0;
                                m_bRunCntCheck = true;
                                while (true)
                                {
                                    if (BM_CheckWhileCnt())
                                    {
                                        break;
                                    }
                                    // bNotFirstAtTile becomes true when any cell of a placed
                                    // duck's iDuckSize square falls inside the j by j square
                                    // anchored at the candidate. Example: a size 2 duck at (3,3)
                                    // covers x and y 3 to 4, so a size 2 candidate at (4,4) shares
                                    // cell (4,4) and is rejected. Each break leaves only one loop
                                    // level, which is why the flag is checked again at every
                                    // level.
                                    bool bNotFirstAtTile = false;
                                    for (int k = 0; k < 10; k++)
                                    {
                                        // Slots with iDuckSize 0 count as empty and are ignored in
                                        // the overlap test.
                                        if (m_asDuckInfo[k].iDuckSize > 0)
                                        {
                                            for (int x = 0; x < m_asDuckInfo[k].iDuckSize; x++)
                                            {
                                                for (int y = 0; y < m_asDuckInfo[k].iDuckSize; y++)
                                                {
                                                    for (int w = 0; w < j; w++)
                                                    {
                                                        for (int e = 0; e < j; e++)
                                                        {
                                                            if (m_asDuckInfo[k].iDuckTileX + x == RndTileList[iRndIdx][0] + w && m_asDuckInfo[k].iDuckTileY + y == RndTileList[iRndIdx][1] + e)
                                                            {
                                                                bNotFirstAtTile = true;
                                                                break;
                                                            }
                                                        }
                                                        if (bNotFirstAtTile)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (bNotFirstAtTile)
                                                    {
                                                        break;
                                                    }
                                                }

                                                if (bNotFirstAtTile)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (bNotFirstAtTile)
                                        {
                                            break;
                                        }
                                    }

                                    if (!bNotFirstAtTile)
                                    {
                                        // The first empty slot takes the duck. If all ten slots
                                        // are filled, nothing is written and DuckCount does not
                                        // fall.
                                        for (int k = 0; k < 10; k++)
                                        {
                                            if (m_asDuckInfo[k].iDuckSize == 0)
                                            {
                                                // The slot records size j, so later overlap tests
                                                // cover this duck's whole square, not just its
                                                // anchor.
                                                m_asDuckInfo[k].iDuckSize = j;
                                                m_asDuckInfo[k].iDuckImgN = iImgN;
                                                m_asDuckInfo[k].iDuckTileX = RndTileList[iRndIdx][0];
                                                m_asDuckInfo[k].iDuckTileY = RndTileList[iRndIdx][1];
                                                m_asDuckInfo[k].bSave = false;
                                                m_asDuckInfo[k].bSetting = false;
                                                DuckCount--;
                                                break;
                                            }
                                        }
                                    }

                                    if (DuckCount <= 0)
                                        break;

                                    // An anchor that is already used fails the overlap test
                                    // against its own duck on the next pass, so wrapping around
                                    // never puts two ducks on one anchor.
                                    iRndIdx++;
                                    if (iRndIdx >= RndTileList.Count)
                                        iRndIdx = 0;
                                }
                            }
                            
                            m_iMaxMissionCnt += m_aiCurMissionCnt[i];

                            // Setting_SaveDuckFnCombine runs once for each map that passed the
                            // camera check, after that map's ducks are in m_asDuckInfo.
                            Setting_SaveDuckFnCombine();
                        }

                        Debug.Log("미션카운트:" + m_iMaxMissionCnt);
                        
                        break;
                    }

                case (int)BM_eBrickType.WaterDrop:
                    {
                        // Works like the COMBINE setup, except that anchors come from i4B_123
                        // values 4 to 6, occupied tiles are filtered out during the scan instead
                        // of by an overlap test, and the result also feeds the water drop
                        // counters.
                        List<int[]> RndTileList = new List<int[]>();
                        _sGameManager sMan = m_sGameManager;
                        m_iMaxMissionCnt = 0;

                        for (int i = 0; i < MAX_MISSION_MAP_CNT; i++)
                        {
                            m_aiCurMissionCnt[i] = 0;
                            int iImgN = 0;
                            switch (i)
                            {
                                case 0:
                                {
                                    iImgN = sMan.iNum4 % 10;
                                    break;
                                }
                                case 1:
                                {
                                    iImgN = (sMan.iNum4 / 10) % 10;
                                    break;
                                }
                                case 2:
                                {
                                    iImgN = (sMan.iNum4 / 100) % 10;
                                    break;
                                }
                                case 3:
                                {
                                    iImgN = (sMan.iNum4 / 1000) % 10;
                                    break;
                                }
                                case 4:
                                {
                                    iImgN = (sMan.iNum4 / 10000) % 10;
                                    break;
                                }
                            }
                            if (iImgN == -1)
                            {
                                iImgN = 1;
                            }
                            if (sMan.aiCamPos[i, 0] < 0 || sMan.aiCamPos[i, 1] < 0)
                            {
                                break;
                            }
                            int iArrTempY = sMan.aiCamPos[i, 1] - 4;
                            int iArrTempX = sMan.aiCamPos[i, 0] - 4;
                            //tile이 포장돼있는 칸의 처음좌표설정
                            for (int j = 4; j <= 6; j++)
                            {
                                int DuckCount = -1;
                                int iNumPow = 1;
                                // With j running 4 to 6, iNumPow is 1, 100 and 10000 and inumRange
                                // is 100, 100 and 10; e.g. iType2 = 20503 gives 3 ducks of size 1
                                // (j = 4), 5 of size 2 (j = 5) and 2 of size 3 (j = 6).
                                for (int z = 1; z < j - 3; z++)
                                {
                                    if (z <= 2)
                                    {
                                        iNumPow *= 100;
                                    }
                                    else
                                    {
                                        iNumPow *= 10;
                                    }
                                }
                                int inumRange;
                                if (j - 4 < 2)
                                {
                                    inumRange = 100;
                                }
                                else
                                {
                                    inumRange = 10;
                                }
                                switch (i)
                                {
                                    case 0:
                                    {
                                        DuckCount = ((sMan.iType1) / iNumPow) % inumRange;
                                        break;
                                    }
                                    case 1:
                                    {
                                        DuckCount = ((sMan.iType2) / iNumPow) % inumRange;
                                        break;
                                    }
                                    case 2:
                                    {
                                        DuckCount = ((sMan.iType3) / iNumPow) % inumRange;
                                        break;
                                    }
                                    case 3:
                                    {
                                        DuckCount = ((sMan.iType4) / iNumPow) % inumRange;
                                        break;
                                    }
                                    case 4:
                                    {
                                        DuckCount = ((sMan.iType5) / iNumPow) % inumRange;
                                        break;
                                    }
                                }

                                if (DuckCount <= 0)
                                {
                                    continue;
                                }
                                m_aiCurMissionCnt[i] += DuckCount;

                                RndTileList.Clear();
                                for (int iY = iArrTempX; iY < iArrTempX + 9; iY++)
                                {
                                    for (int iX = iArrTempY; iX < iArrTempY + 9; iX++)
                                    {
                                        _sTileInfo sTile = m_asTile[iY, iX];
                                        // A tile qualifies when its i4B_123 equals j and no slot
                                        // in m_asDuckInfo, empty slots included, already holds
                                        // those exact coordinates; only the anchor cell is
                                        // compared, not a whole square.
                                        if (sTile.i4B_123 == j)
                                        {
                                            bool bCanIt = true;
                                            for (int k = 0; k < 10; k++)
                                            {
                                                if (m_asDuckInfo[k].iDuckTileY == iY && m_asDuckInfo[k].iDuckTileX == iX)
                                                {
                                                    bCanIt = false;
                                                    break;
                                                }
                                            }
                                            if(bCanIt)
                                                RndTileList.Add(new int[] { iX, iY });
                                        }
                                    }
                                }
                                if (RndTileList.Count == 0)
                                {
                                    continue;
                                }
                                if (RndTileList.Count < DuckCount)
                                {
                                    Debug.Log("버그!!![미션 데이터 세팅] 해당 맵에 세팅된 미션 개수보다 메니져에 세팅된 개수가 많음 : " + i);
                                    break;
                                }
                                int iRndIdx = UnityEngine.Random.Range(0, RndTileList.Count);

                                m_iRunCnt = 0;
                                m_bRunCntCheck = true;
                                while (true)
                                {
                                    if (BM_CheckWhileCnt())
                                    {
                                        break;
                                    }
                                    // Each pass fills the first empty slot with size j - 3 at the
                                    // current anchor. Unlike COMBINE there is no overlap test here
                                    // and bSetting is left unchanged. DuckCount never exceeds the
                                    // anchor count, so stepping through distinct anchors gives
                                    // each duck its own tile while free slots remain.
                                    for (int k = 0; k < 10; k++)
                                    {
                                        if (m_asDuckInfo[k].iDuckSize == 0)
                                        {
                                            m_asDuckInfo[k].iDuckSize = j - 3;
                                            m_asDuckInfo[k].iDuckImgN = iImgN;
                                            m_asDuckInfo[k].iDuckTileX = RndTileList[iRndIdx][0];
                                            m_asDuckInfo[k].iDuckTileY = RndTileList[iRndIdx][1];
                                            m_asDuckInfo[k].bSave = false;
                                            DuckCount--;
                                            break;
                                        }
                                    }
                                        
                                    if (DuckCount <= 0)
                                        break;

                                    iRndIdx++;
                                    if (iRndIdx >= RndTileList.Count)
                                        iRndIdx = 0;
                                }
                            }
                
                            m_iMaxMissionCnt += m_aiCurMissionCnt[i];
                            // _WaterDropMissionCount is added to but not reset in this branch, so
                            // it keeps any value it held before the call.
                            _WaterDropMissionCount += m_aiCurMissionCnt[i];
                        }

                        // iTime1 is copied over as the water drop spawn count.
                        _WaterDropSpawnCount = sMan.iTime1;
                        Debug.Log("미션카운트:" + m_iMaxMissionCnt);
                        break;
                    }
                case (int)BM_eBrickType.MIX:    //_eBrickType.MIX:
                    {
                        // Uses the same packed data and anchor search as the WaterDrop setup, on
                        // exactly five maps, and passes the result to Setting_MixDuckFnCombine and
                        // BattleManager.
                        List<int[]> RndTileList = new List<int[]>();
                        _sGameManager sMan = m_sGameManager;
                        m_iMaxMissionCnt = 0;

                        // The loop bound here is a fixed 5, where the COMBINE and WaterDrop
                        // branches use MAX_MISSION_MAP_CNT.
                        for (int i = 0; i < 5; i++)
                        {
                        
                            m_aiCurMissionCnt[i] = 0;
                            int iImgN = 0;
                            switch (i)
                            {
                                case 0:
                                    {
                                        iImgN = sMan.iNum4 % 10;
                                        break;
                                    }
                                case 1:
                                    {
                                        iImgN = sMan.iNum4 / 10 % 10;
                                        break;
                                    }
                                case 2:
                                    {
                                        iImgN = sMan.iNum4 / 100 % 10;
                                        break;
                                    }
                                case 3:
                                    {
                                        iImgN = sMan.iNum4 / 1000 % 10;
                                        break;
                                    }
                                case 4:
                                    {
                                        iImgN = sMan.iNum4 / 10000 % 10;
                                        break;
                                    }
                            }
                            if (iImgN == -1)
                            {
                                iImgN = 1;
                            }
                            if (sMan.aiCamPos[i, 0] < 0 || sMan.aiCamPos[i, 1] < 0)
                            {
                                break;
                            }
                            int iArrTempY = sMan.aiCamPos[i, 1] - 4;
                            int iArrTempX = sMan.aiCamPos[i, 0] - 4;
                            //tile이 포장돼있는 칸의 처음좌표설정
                            for (int j = 4; j <= 6; j++)
                            {
                                int DuckCount = -1;
                                int iNumPow = 1;
                                for (int z = 1; z < j - 3; z++)
                                {
                                    if (z <= 2)
                                    {
                                        iNumPow *= 100;
                                    }
                                    else
                                    {
                                        iNumPow *= 10;
                                    }
                                }
                                int inumRange;
                                if (j - 4 < 2)
                                {
                                    inumRange = 100;
                                }
                                else
                                {
                                    inumRange = 10;
                                }
                                switch (i)
                                {
                                    case 0:
                                        {
                                            DuckCount = ((sMan.iType1) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 1:
                                        {
                                            DuckCount = ((sMan.iType2) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 2:
                                        {
                                            DuckCount = ((sMan.iType3) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 3:
                                        {
                                            DuckCount = ((sMan.iType4) / iNumPow) % inumRange;
                                            break;
                                        }
                                    case 4:
                                        {
                                            DuckCount = ((sMan.iType5) / iNumPow) % inumRange;
                                            break;
                                        }
                                }

                                if (DuckCount <= 0)
                                {
                                    continue;
                                }
                                m_aiCurMissionCnt[i] += DuckCount;

                                RndTileList.Clear();
                                for (int iY = iArrTempX; iY < iArrTempX + 9; iY++)
                                {
                                    for (int iX = iArrTempY; iX < iArrTempY + 9; iX++)
                                    {
                                        _sTileInfo sTile = m_asTile[iY, iX];
                                        if (sTile.i4B_123 == j)
                                        {
                                            bool bCanIt = true;
                                            for (int k = 0; k < 10; k++)
                                            {
                                                if (m_asDuckInfo[k].iDuckTileY == iY && m_asDuckInfo[k].iDuckTileX == iX)
                                                {
                                                    bCanIt = false;
                                                    break;
                                                }
                                            }
                                            if(bCanIt)
                                                RndTileList.Add(new int[] { iX, iY });
                                        }
                                    }
                                }
                                if (RndTileList.Count == 0)
                                {
                                    continue;
                                }
                                if (RndTileList.Count < DuckCount)
                                {
                                    Debug.Log("버그!!![오리찾기 데이터 세팅] 해당 맵에 세팅된 오리 개수보다 메니져에 세팅된 개수가 많음 : " + i);
                                    break;
                                }
                                int iRndIdx = UnityEngine.Random.Range(0, RndTileList.Count);

                                m_iRunCnt = 0;
                                m_bRunCntCheck = true;
                                while (true)
                                {
                                    if (BM_CheckWhileCnt())
                                    {
                                        break;
                                    }
                                    for (int k = 0; k < 10; k++)
                                    {
                                        if (m_asDuckInfo[k].iDuckSize == 0)
                                        {
                                            m_asDuckInfo[k].iDuckSize = j - 3;
                                            m_asDuckInfo[k].iDuckImgN = iImgN;
                                            m_asDuckInfo[k].iDuckTileX = RndTileList[iRndIdx][0];
                                            m_asDuckInfo[k].iDuckTileY = RndTileList[iRndIdx][1];
                                            m_asDuckInfo[k].bSave = false;
                                            DuckCount--;
                                            break;
                                        }
                                    }
                                        
                                    if (DuckCount <= 0)
                                        break;

                                    iRndIdx++;
                                    if (iRndIdx >= RndTileList.Count)
                                        iRndIdx = 0;
                                }
                            }
                            
                            m_iMaxMissionCnt += m_aiCurMissionCnt[i];

                            // Setting_MixDuckFnCombine runs after each map, as
                            // Setting_SaveDuckFnCombine does in COMBINE.
                            Setting_MixDuckFnCombine();

                            // SetStageInfo is called inside the map loop, once per map, each time
                            // with the running total so far, so the last call carries the full
                            // count. A map that fails the camera check ends the loop before either
                            // call.
                            ISingleton<BattleManager>.Instant.SetStageInfo(_PVPStageProcess, m_iMaxMissionCnt);
                        }

                        Debug.Log("구할오리:"+m_iMaxMissionCnt);
                        
                        break;
                    }
                case (int)BM_eBrickType.COLLECT:
                {
                        //미션의 종류
                        //0 : lv.1쿠키 모아오기
                        //1 : lv.2쿠키 모아오기
                        //2 : lv.3쿠키 모아오기
                        //3 : 섞인쿠키 모아오기
                        //4 : 스킬쿠키 모아오기
                        _sGameManager sMan = m_sGameManager;
                        // iNum4 is stored whole as the collect stage type instead of being split
                        // into digits.
                        m_iCollectCookieStageType = sMan.iNum4;
                        int iNumPow = 1;
                        // With iNumPow fixed at 1 and inumRange at 100, each goal count is the
                        // last two digits of iType1 to iType5; e.g. iType3 = 1245 asks for 45.
                        int inumRange = 100;
                        for (int i = 0; i < 5; i++)
                        {
                            int iCookieCount = 0;
                            switch (i)
                            {
                                case 0:
                                {
                                    iCookieCount = ((sMan.iType1) / iNumPow) % inumRange;
                                    break;
                                }
                                case 1:
                                {
                                    iCookieCount = ((sMan.iType2) / iNumPow) % inumRange;
                                    break;
                                }
                                case 2:
                                {
                                    iCookieCount = ((sMan.iType3) / iNumPow) % inumRange;
                                    break;
                                }
                                case 3:
                                {
                                    iCookieCount = ((sMan.iType4) / iNumPow) % inumRange;
                                    break;
                                }
                                case 4:
                                {
                                    iCookieCount = ((sMan.iType5) / iNumPow) % inumRange;
                                    break;
                                }
                            }
                            
                            // A map with no positive count keeps whatever m_aiCurMissionCnt held
                            // before, since this branch only writes the counts it accepts.
                            if (iCookieCount <= 0)
                            {
                                continue;
                            }

                            m_aiCurMissionCnt[i] = iCookieCount;
                            // m_iMaxMissionCnt is not zeroed in this branch, so these counts are
                            // added onto its current value.
                            m_iMaxMissionCnt += m_aiCurMissionCnt[i];
                        }
                        // Unlike MIX, SetStageInfo is called only once, after all five counts are
                        // summed.
                        ISingleton<BattleManager>.Instant.SetStageInfo(_PVPStageProcess, m_iMaxMissionCnt);
                        break;
                    }
            }
        }
        else
        {
            switch (iMsKind)
            {
                case (int)BM_eBrickType.NORMAL:
                    {
                        // Finds the boss stage row for this stage and loads that wave's boss
                        // prefab into sIngameBossChar. It then resets the boss's fight state, runs
                        // mission setup again and opens the showtime sequence.
                        BM_sBossStage sBSt = new BM_sBossStage();
                        int iBossIndex = 0;
                        int iTempIntN = 0;
                        m_iBossStageManagerIdx = 0;
                        for (int i = 0; i < (int)BM_eMax.BOSS_STAGE; i++)
                        {
                            sBSt = MonoSingleton<BM_cAppController>.Instance.sBossStage[i];
                            // Boss table stage numbers are one higher than m_iIngameStageNum, so
                            // stage index 0 matches iStageNum 1. Only the first matching row is
                            // used; if none matches, m_aiSetBossArrIdx keeps its previous contents
                            // and m_iBossStageManagerIdx stays 0.
                            if (sBSt.iStageNum == m_iIngameStageNum + 1)
                            {
                                m_iBossStageManagerIdx = i;
                                for (int k = 0; k < 5; k++)
                                {
                                    m_aiSetBossArrIdx[k] = -1;
                                }
                                // Rushes j = 0 to 2 take iBossIndex1 to iBossIndex3; a negative
                                // index leaves that wave at -1.
                                for (int j = 0; j < sBSt.iRushNum; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                        {
                                            iBossIndex = sBSt.iBossIndex1;
                                            break;
                                        }
                                        case 1:
                                        {
                                            iBossIndex = sBSt.iBossIndex2;
                                            break;
                                        }
                                        case 2:
                                        {
                                            iBossIndex = sBSt.iBossIndex3;
                                            break;
                                        }
                                    }
                                    if (iBossIndex >= 0)
                                    {
                                        m_aiSetBossArrIdx[j] = iBossIndex;
                                    }
                                }
                                break;
                            }

                        }
                        // The wave comes from m_iIngameMapNum / 2, so maps 0 and 1 use wave 0,
                        // maps 2 and 3 use wave 1 and map 4 uses wave 2. That wave's entry must be
                        // a valid sBossStatus index, which rules out the -1 default.
                        sIngameBossChar.aiCharDeck = MonoSingleton<BM_cAppController>.Instance.sBossStatus[m_aiSetBossArrIdx[m_iIngameMapNum / 2]].iResIndex;
                        sIngameBossChar.sCharStat = MonoSingleton<BM_cAppController>.Instance.sBossStatus[m_aiSetBossArrIdx[m_iIngameMapNum / 2]];
                        iTempIntN = sIngameBossChar.aiCharDeck;
                        // Resource index 0 loads the fixed C000_1 prefab. Any other index builds a
                        // path from its three-digit zero-padded form; e.g. 7 gives
                        // CharAnim/AnimChar/C007.
                        if (sIngameBossChar.aiCharDeck == 0) // 가비 고정
                        {
                            // The shared StringBuilder is emptied with Remove before each path is
                            // built.
                            m_strbIngameString.Remove(0, m_strbIngameString.Length);
                            m_strbIngameString.Append("CharAnim/AnimChar/C000_1");
                            iTempIntN = 50;
                            sIngameBossChar.goCharacter = Instantiate(Resources.Load<GameObject>(m_strbIngameString.ToString()));
                        }
                        else
                        {
                            m_strbIngameString.Remove(0, m_strbIngameString.Length);
                            m_strbIngameString.Append("CharAnim/AnimChar/C");
                            m_strbIngameString.Append(sIngameBossChar.aiCharDeck.ToString("D3"));
                            sIngameBossChar.goCharacter = Instantiate(Resources.Load<GameObject>(m_strbIngameString.ToString()));
                        }
                        // The AnimObject child carries the animation component and the texture.
                        // Each setup step below looks it up again by name, so the prefab must
                        // contain a child with that name.
                        sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>().iCharIndex = sIngameBossChar.aiCharDeck;
                        sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>().iIngameCharArrIdx = 0;
                        // Only the root object's layer is set to CHAR; children keep the layers
                        // they have in the prefab.
                        sIngameBossChar.goCharacter.transform.parent = m_cIdlePanel.transform;
                        sIngameBossChar.goCharacter.layer = (int)BM_eLayer.CHAR;


                        // m_v3SetValue is one shared vector reused by each Set call, so each value
                        // is written to the transform before the vector is overwritten for the
                        // next one.
                        m_v3SetValue.Set(230.0f, 1000f, 0.0f);
                        sIngameBossChar.goCharacter.transform.localPosition = m_v3SetValue;
                        sIngameBossChar.fCharShadowBaseY = POSY_CHAR;
                        m_v3SetValue.Set(0.7f, 0.7f, 0.7f);
                        sIngameBossChar.goCharacter.transform.localScale = m_v3SetValue;
                        // The boss is marked as the in-game boss type, mirrored horizontally and
                        // started in the idle animation state.
                        sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>().eCharType = BM_eCharacterType.eBOSSINGAME;
                        sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
                        sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eIDLE;

                        // The eye, centre and skill anchor points copy the shared in-game
                        // character positions, with y raised by 128.
                        sIngameBossChar.v2CharEye.x = m_asIngameCharPosInfo.v2CharPosEye.x;
                        sIngameBossChar.v2CharEye.y = m_asIngameCharPosInfo.v2CharPosEye.y + 128.0f;
                        sIngameBossChar.v2CharCenter.x = m_asIngameCharPosInfo.v2CharPosCenter.x;
                        sIngameBossChar.v2CharCenter.y = m_asIngameCharPosInfo.v2CharPosCenter.y + 128.0f;
                        sIngameBossChar.v2CharSkill1.x = m_asIngameCharPosInfo.v2CharPosSkill1.x;
                        sIngameBossChar.v2CharSkill1.y = m_asIngameCharPosInfo.v2CharPosSkill1.y + 128.0f;
                        sIngameBossChar.v2CharSkill2.x = m_asIngameCharPosInfo.v2CharPosSkill2.x;
                        sIngameBossChar.v2CharSkill2.y = m_asIngameCharPosInfo.v2CharPosSkill2.y + 128.0f;


                        // The boss gauge starts full at the stat's iLife. Phase, crazy mode, skill
                        // and walk state are cleared so nothing carries over from an earlier boss.
                        sIngameBossChar.iBossMaxGage = sIngameBossChar.sCharStat.iLife;
                        sIngameBossChar.iBossGage = sIngameBossChar.iBossMaxGage;
                        sIngameBossChar.iPhase = 0;
                        sIngameBossChar.iCrazyMode = 0;
                        sIngameBossChar.bUsingCrazyMode = false;
                        sIngameBossChar.bUsingSkill = false;
                        sIngameBossChar.bReadySkill = false;
                        sIngameBossChar.bWalk = false;
                        sIngameBossChar.iCharProcessCnt = 0;
                        m_bUsingCheese = false;
          
                        // Runs this method's setup branch again, with kind 4.
                        Setting_StageKind(0, 4);

                        m_iShowtimeSubIdx = 0;
                        // The showtime step index is reset before the sequence is opened.
                        BM_SetShowtime((int)BM_eShowtimeActionKind.OPEN_ALL_EFFECT_NEXT_ACTION, true);
                                     
                        break;
                    }
                case (int)BM_eBrickType.COOKIE_BOSS:
                    {
                        // On a COOKIE_BOSS mission the milk advances per map; for any other
                        // mission kind the milk comes from iNum5.
                        if (m_iMissionKind == (int)BM_eBrickType.COOKIE_BOSS)
                        {
                            // Map 0 changes nothing here, so the milk indexes stay as they are for
                            // the clear and spread calls below.
                            if (m_iIngameMapNum > 0)
                            {
                                int iTempIntN = 0;
                                // The previous success milk becomes the current milk. -1 becomes
                                // 6, and 0 or any other non-positive value keeps the old current
                                // milk. Example: success milk 3 makes the current milk 3 on the
                                // next map.
                                iTempIntN = m_iCurSucMilkIndex;
                                if (iTempIntN == -1)
                                {
                                    iTempIntN = 6;
                                }
                                if (iTempIntN > 0)
                                {
                                    m_iCurMilkIndex = iTempIntN;
                                }
                                iTempIntN = 0;
                                // Map n takes its next success milk from the iType field numbered
                                // n + 1. Map numbers outside 1 to 4 give 0, and -1 is also turned
                                // into 0.
                                switch (m_iIngameMapNum)
                                {
                                    case 1:
                                        iTempIntN = m_sGameManager.iType2;
                                        break;
                                    case 2:
                                        iTempIntN = m_sGameManager.iType3;
                                        break;
                                    case 3:
                                        iTempIntN = m_sGameManager.iType4;
                                        break;
                                    case 4:
                                        iTempIntN = m_sGameManager.iType5;
                                        break;
                                }
                                m_iCurSucMilkIndex = iTempIntN;
                                if (m_iCurSucMilkIndex == -1)
                                {
                                    m_iCurSucMilkIndex = 0;
                                }
                                // BM_CheckDestMilk runs only on this path, after both indexes are
                                // updated.
                                BM_CheckDestMilk();
                            }
                        }
                        else
                        {
                            // An iNum5 of -1 gives milk 6; any other value keeps only its ones
                            // digit, e.g. 23 gives 3. The success milk is cleared to 0.
                            m_iCurMilkIndex = m_sGameManager.iNum5;
                            if (m_iCurMilkIndex == -1)
                            {
                                m_iCurMilkIndex = 6;
                            }
                            else
                            {
                                m_iCurMilkIndex = m_sGameManager.iNum5 % 10;
                            }

                            m_iCurSucMilkIndex = 0;
                        }
                        // The mix and spread flags are cleared before the new milk starts.
                        m_bCheckMixMilk = false;
                        m_bCheckStartSpreadMilk = false;
                        bSpreadMilk = false;
                        // The previous milk is cleared with BM_AllClearSpreadMilk(1) unless the
                        // mission is NORMAL and the boss has bBossCheckMilk set; in that case the
                        // existing milk stays.
                        if (m_iMissionKind == (int)BM_eBrickType.NORMAL && sIngameBossChar.bBossCheckMilk == true)
                        {

                        }
                        else
                        {
                            BM_AllClearSpreadMilk(1);
                        }
                        // Spreading starts for the current milk first and then for the success
                        // milk.
                        BM_StartSpreadMilk(m_iCurMilkIndex);
                        BM_StartSpreadMilk(m_iCurSucMilkIndex);
                        break;
                    }
                // COMBINE and WaterDrop have no runtime step.
                case (int)BM_eBrickType.COMBINE:
                    {
                        break;
                    }
                case (int)BM_eBrickType.WaterDrop:
                    {
                        break;
                    }
                case (int)BM_eBrickType.MIX:
                    {
                        // MIX reuses the COOKIE_BOSS runtime step. Unless m_iMissionKind is
                        // COOKIE_BOSS, that step takes the iNum5 path.
                        Setting_StageKind(1, (int)BM_eBrickType.COOKIE_BOSS);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Creates one milk tile at grid cell (iy, ix) and gives it a texture cut from the cookie
    /// atlas. It then starts BM_CoSpreadMilk with the base cell, direction, order offset and speed.
    /// </summary>
    private void BM_CreateSpreadMilkObj(int iy, int ix, int iBaseY, int iBaseX, int iTempIdx, int iMilkIdx, int iDir, float fSpeed)
    {
        // Milk indexes below 1 create nothing, so 0 and negative values mean no milk.
        if (iMilkIdx < 1)
        {
            return;
        }
        GameObject goBaseOb = Instantiate(m_goBaseObj);
        // The parent is set before scale and position so that both are relative to trCellRoot.
        goBaseOb.transform.parent = trCellRoot;
        m_v3SetValue.Set(1f, 1f, 1f);
        goBaseOb.transform.localScale = m_v3SetValue;
        // Column ix maps to x and row iy to negative y, so rows run downward; e.g. ix = 2 and iy =
        // 3 land at (2 * TILE_SIZE, -3 * TILE_SIZE).
        m_v3SetValue.Set((float)ix * TILE_SIZE, -(float)iy * TILE_SIZE, 0.0f);
        goBaseOb.transform.localPosition = m_v3SetValue;
        // iTempIdx offsets the sorting order, so milk tiles created with higher indexes draw over
        // lower ones.
        goBaseOb.transform.GetComponent<SpriteRenderer>().sortingOrder = MILK_SORTINGORDER_S + iTempIdx;
        // Milk sprites start at element 64 of m_asprCookies: milk 1 uses element 64 and milk 6
        // uses 69.
        goBaseOb.GetComponent<SpriteRenderer>().sprite = m_asprCookies[64 + iMilkIdx - 1];
        // TexMoveMilk is a shared field replaced on every call; the texture built here stays
        // referenced by this tile's material and sprite.
        TexMoveMilk = BM_SetSpriteMovingMilk(m_asprCookies[64 + iMilkIdx - 1]);
        // Reading Renderer.material gives this renderer its own material instance, so the shader
        // and texture change affects only this tile.
        goBaseOb.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/CircleClip");
        goBaseOb.GetComponent<Renderer>().material.SetTexture("_MainTex", TexMoveMilk);
        // The sprite is then replaced by one built from the clipped texture, with its pivot at the
        // centre and 1 pixel per unit.
        goBaseOb.GetComponent<SpriteRenderer>().sprite = Sprite.Create(TexMoveMilk, new Rect(0.0f, 0.0f, TexMoveMilk.width, TexMoveMilk.height), new Vector2(0.5f, 0.5f), 1);
        StartCoroutine(BM_CoSpreadMilk(goBaseOb, iy, ix, iBaseY, iBaseX, iDir, iTempIdx, fSpeed));
        // BM_CheckBoom runs for the same cell right after the coroutine starts.
        BM_CheckBoom(iy, ix);
    }

    
    /// <summary>
    /// Copies the raw bytes for the sprite's rect out of m_abyCookieAtlasImgBuff into a new
    /// CLIP_IMG_SIZE square texture, giving the milk a texture of its own.
    /// </summary>
    private Texture2D BM_SetSpriteMovingMilk(Sprite sprite)
    {
        int iSX, iSY;
        int iFrom, iVector;
        int iImgSize;
        // The new texture takes the atlas texture's format and has no mipmaps; a fresh one is
        // created on every call.
        var destTex = new Texture2D(CLIP_IMG_SIZE, CLIP_IMG_SIZE, sprite.texture.format, false);
        iImgSize = 300;
        // Copying starts at the lower-left corner of the sprite's rect in the atlas.
        iSX = (int)sprite.rect.min.x;
        iSY = (int)sprite.rect.min.y;
        // The scratch buffer is zeroed first, so any bytes the row copies do not cover are zero.
        Array.Clear(m_abyImgBuff, 0, m_abyImgBuff.Length);
        for (int y = 0; y < CLIP_IMG_SIZE; y++)
        {
            // Each output row is 300 bytes, written at y * 300 and read from atlas row iSY + y.
            // Atlas rows are 2048 bytes apart and x is scaled by 4 bytes per pixel. Example: rect
            // min (100, 40) at y = 0 reads from byte 40 * 2048 + 400 = 82320.
            iFrom = y * iImgSize;
            iVector = (iSY + y) * 2048 + iSX * 4;
            for (int i = 0; i < iImgSize;i++)
            {
                m_abyImgBuff[iFrom + i] = m_abyCookieAtlasImgBuff[iVector + i];
            }
        }
        // LoadRawTextureData takes bytes in the texture's own format and size, so the length of
        // m_abyImgBuff must match what a CLIP_IMG_SIZE square in that format needs. Apply then
        // uploads the data to the GPU.
        destTex.LoadRawTextureData(m_abyImgBuff);
        destTex.Apply();
        return destTex;
    }
}
