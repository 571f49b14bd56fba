/*
 * Runs a per-frame coroutine loop that decides whether to start one of four board "showtime"
 * sequences and then steps whichever one is active. Each frame it runs these checks in a fixed
 * order: mirrors, volcano ash spread, volcano eruption, then slot machines. It does so only while
 * several idle conditions hold, and each later check first tests bShowtimePlay, so the remaining
 * checks are skipped once it is true. The active showtime is driven by iShowtimeType and the frame
 * counter iShowtimeCnt: its work happens on set counts, and it ends itself with BM_SetShowtime(0,
 * false) after a fixed number of frames. Board scans are limited to the 9-by-9 window whose
 * top-left tile is column m_iStartTile1, row m_iStartTile2. Random tile picks share the
 * window-relative 9-by-9 m_bCheckFlag grid so one tile is not targeted twice in a pass.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    /// <summary>
    /// The loop never returns on its own: it yields one frame at the bottom of each iteration, so
    /// it has to be run with StartCoroutine and stops only when stopped from outside or when its
    /// MonoBehaviour is disabled or destroyed.
    /// </summary>
    private IEnumerator BM_CoProcess_DontMoveCookieShow()
    {
        // Both start at 0 because they are only assigned inside switch statements. Without an
        // initial value the compiler cannot prove they are set before they are read as board
        // indices.
        int iMvIdx1 = 0, iMvIdx2 = 0;
        _sTileInfo sTile;
        bool bFlag;
        _sVolcaChocoInfo sVolcaInfo;
        // iOffset holds the image number shared by a slot machine group while it is being checked,
        // with -1 meaning the group is rejected; iIdxX and iIdxY are the column and row of the
        // entry being tested.
        int iOffset, iIdxX, iIdxY;

        while(true)
        {
            // Everything, including a showtime that is already running, only advances while
            // bPlayGame is true; otherwise the coroutine just waits for the next frame.
            if(bPlayGame)
            {
                // New showtimes are only considered when every idle condition holds: no pending
                // end check, Check_DontMoveCookie(1) passes, m_bNoMoveNoShow is set, no characters
                // are queued, no auto matching is counted and no milk is spreading. A showtime
                // already running is still stepped further down even if these conditions change.
                if(!m_bCheckGameEnd && Check_DontMoveCookie(1) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0 && !bSpreadMilk)
                {
                    if(!bShowtimePlay) // 무빙 쿠키 없을경우 미러링 진행.
                    {
                        // Only live mirrors count. A mirror triggers showtime 13 when the tile
                        // under it has i4B_123 between 11 and 16 and it has pending mirror data.
                        // The scan stops at the first such mirror, so mirrors after it keep their
                        // data for the show.
                        for(int i = 0; i < m_lMirrorInfo.Count; i++)
                        {
                            if(m_lMirrorInfo[i].bMirrorLive == false) { continue; }
                            // m_asTile is indexed [row, column], so the mirror's iPosy comes
                            // first.
                            sTile = m_asTile[m_lMirrorInfo[i].iPosy, m_lMirrorInfo[i].iPosx];
                            if(sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16)
                            {
                                if(m_lMirrorInfo[i].lMirrorData.Count > 0)
                                {
                                    BM_SetShowtime(13, true);
                                    break;
                                }
                            }
                            else
                            {
                                // A live mirror whose tile is outside 11..16 drops any data it has
                                // collected, so that data cannot later start or feed a mirror
                                // show.
                                if(m_lMirrorInfo[i].lMirrorData.Count > 0)
                                {
                                    m_lMirrorInfo[i].lMirrorData.Clear();
                                }
                            }
                        }
                    }
                    
                    // The ash check runs when m_iVolcanoChocoCheckShowTime2 is 1. Any SPC_ASH tile
                    // inside the window moves the flag to 2 and starts showtime 21. The inner
                    // break plus the bFlag test leave both loops at the first hit.
                    if(!bShowtimePlay && m_bVolcanoChoco && m_iVolcanoChocoCheckShowTime2 == 1)
                    {                        
                        bFlag = false;
                        for(int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
                        {
                            for(int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                            {
                                if(m_asTile[y, x].i4B_123 == (int)eSpawnRatio.SPC_ASH)
                                {
                                    bFlag = true;
                                    m_iVolcanoChocoCheckShowTime2 = 2;
                                    BM_SetShowtime(21, true);
                                    break;
                                }
                            }

                            if(bFlag) { break; }
                        }

                        // If no showtime is running after the scan, the flag drops to 0, so this
                        // scan is not repeated every frame until the flag is set to 1 again.
                        if(!bShowtimePlay) { m_iVolcanoChocoCheckShowTime2 = 0; }
                    }

                    // The eruption check for m_iVolcanoChocoCheckShowTime == 1 only proceeds while
                    // the window holds no SPC_ASH at all. bFlag starts true and turns false at the
                    // first ash tile found.
                    if(!bShowtimePlay && m_bVolcanoChoco && m_iVolcanoChocoCheckShowTime == 1)
                    {
                        bFlag = true;
                        for(int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
                        {
                            for(int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                            {
                                if(m_asTile[y, x].i4B_123 == (int)eSpawnRatio.SPC_ASH)
                                {
                                    bFlag = false;
                                    break;
                                }
                            }

                            if(!bFlag) { break; }
                        }

                        if(bFlag)
                        {
                            // Every volcano inside the window advances one step and is marked for
                            // color animation. Steps 1 and 2 only play the fire animation, while
                            // reaching 3 sets the flag to 2 and starts showtime 20. The loop keeps
                            // going after that, so other volcanoes in the window still step.
                            // Example: a volcano at step 2 becomes 3 and triggers the eruption,
                            // while one at step 0 becomes 1 and just animates.
                            for(int i = 0; i < m_lVolcaChocoInfo.Count; i++)
                            {
                                sVolcaInfo = m_lVolcaChocoInfo[i];
                                if(sVolcaInfo.ix < m_iStartTile1 || sVolcaInfo.ix >= m_iStartTile1 + 9) { continue; }
                                if(sVolcaInfo.iy < m_iStartTile2 || sVolcaInfo.iy >= m_iStartTile2 + 9) { continue; }

                                // The edited local is stored back at index i so the list holds the
                                // new step and color flag; the animation coroutine is given only
                                // the index.
                                sVolcaInfo.iVolcaChocoStep++;
                                sVolcaInfo.bColorAni = true;
                                m_lVolcaChocoInfo[i] = sVolcaInfo;
                                if(sVolcaInfo.iVolcaChocoStep < 3)
                                {
                                    StartCoroutine(BM_VolcanoChocoFireAni(i));
                                }
                                else
                                {
                                    m_iVolcanoChocoCheckShowTime = 2;
                                    BM_SetShowtime(20, true);
                                }
                            }
                        }

                        // As with the ash check, the flag is cleared to 0 when no showtime was
                        // started, so the step-up happens once per setting of the flag rather than
                        // every frame.
                        if(!bShowtimePlay) { m_iVolcanoChocoCheckShowTime = 0; }
                    }

                    if(!bShowtimePlay)
                    {
                        // Slot machine groups are numbered 1 to m_iSlotMachineMaxIdxCnt, and each
                        // entry of m_lSlotMachineInfo names its group. A group qualifies only when
                        // every one of its entries meets three conditions. It is idle: not
                        // complete, not making a cookie, iSlotMachineAniCnt not above -1. It lies
                        // inside the window. It shows the same iSlotMachineCurImgNum as the rest.
                        for(int i = 1; i <= m_iSlotMachineMaxIdxCnt; i++)
                        {
                            iOffset = -1;
                            for(int j = 0; j < m_lSlotMachineInfo.Count; j++)
                            {                               
                                if(m_lSlotMachineInfo[j].iSlotMachineIndex == i)
                                {
                                    if(m_lSlotMachineInfo[j].bComplete == true || m_lSlotMachineInfo[j].bMakeCookie == true || m_lSlotMachineInfo[j].iSlotMachineAniCnt > -1)
                                    {
                                        iOffset = -1;
                                        break;
                                    }

                                    iIdxX = m_lSlotMachineInfo[j].ix;
                                    iIdxY = m_lSlotMachineInfo[j].iy;
                                    if(iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
                                    {
                                        iOffset = -1;
                                        break;
                                    }

                                    if(iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
                                    {
                                        iOffset = -1;
                                        break;
                                    }

                                    // The first matching entry seeds iOffset with its image and
                                    // each later entry must equal it. Example: three reels showing
                                    // 5, 5, 5 leave iOffset at 5, while 5, 5, 2 resets it to -1
                                    // and stops the group.
                                    if(iOffset == -1)
                                    {
                                        iOffset = m_lSlotMachineInfo[j].iSlotMachineCurImgNum;
                                    }
                                    else
                                    {
                                        if(iOffset != m_lSlotMachineInfo[j].iSlotMachineCurImgNum)
                                        {
                                            iOffset = -1;
                                            break;
                                        }
                                    }
                                }
                            }

                            // A group with no entries, or with any failing entry, leaves -1. The
                            // first qualifying group starts showtime 22 and ends the scan; the
                            // showtime itself then re-checks every group.
                            if(iOffset > -1)
                            {
                                BM_SetShowtime(22, true);
                                break;
                            }
                        }
                    }
                }

                // Steps the active showtime once per frame. Each case increments iShowtimeCnt,
                // does its main work on count 1 (mirrors also on count 15), and calls
                // BM_SetShowtime(0, false) once the count passes its limit.
                if(bShowtimePlay)
                {
                    switch(iShowtimeType)
                    {
                        case 13:
                            iShowtimeCnt++;
                            if(iShowtimeCnt == 1)
                            {
                                int iTarIdxY, iTarIdxX, iCount;
                                _sMirrorInfo sMirrorInfo;
                                _sMirrorData sMirrorData;

                                // This preparation pass walks every mirror entry, live or not, and
                                // fixes each data entry's difference values before anything is
                                // shown.
                                for(int i = 0; i < m_lMirrorInfo.Count; i++)
                                {
                                    sMirrorInfo = m_lMirrorInfo[i];
                                    for(int j = 0; j < sMirrorInfo.lMirrorData.Count; j++)
                                    {
                                        sMirrorData = sMirrorInfo.lMirrorData[j];
                                        sTile = m_asTile[sMirrorData.iTary, sMirrorData.iTarx];
                                        // Entries whose target can no longer take the copy are
                                        // removed. Setting j to -1 makes the loop restart at 0
                                        // after the increment, because Remove shifts later entries
                                        // down and a plain continue would skip one.
                                        if(!BM_IsCanMirrorTile(sMirrorData.iTary, sMirrorData.iTarx, sMirrorData.sBaseInfo))
                                        {
                                            sMirrorInfo.lMirrorData.Remove(sMirrorData);
                                            j = -1;
                                        }
                                        else
                                        {
                                            sTile = m_asTile[sMirrorData.iSely, sMirrorData.iSelx];
                                            // sModiInfo stores how far the base layers exceed the
                                            // selected tile's current layers; the later passes
                                            // copy a layer only when its difference is positive.
                                            // Example: a base i6B_123 of 3 over a selected tile at
                                            // 1 gives 2.
                                            sMirrorData.sModiInfo.i4B_123 = sMirrorData.sBaseInfo.i4B_123 - sTile.i4B_123;
                                            sMirrorData.sModiInfo.i6B_123 = sMirrorData.sBaseInfo.i6B_123 - sTile.i6B_123;
                                            sMirrorInfo.lMirrorData[j] = sMirrorData;
                                        }
                                    }
                                    // Mirrors that still have data get their animation counters
                                    // set (count 0, type 1, process -1). Any active-state effect
                                    // object is destroyed and its reference cleared for every
                                    // mirror in the list.
                                    if(sMirrorInfo.lMirrorData.Count > 0)
                                    {
                                        sMirrorInfo.iMirrorAniCnt = 0;
                                        sMirrorInfo.iMirrorAniType = 1;
                                        sMirrorInfo.iMirrorProcCnt = -1;
                                    }

                                    if(sMirrorInfo.goMirrorActiveEf != null)
                                    {
                                        Destroy(sMirrorInfo.goMirrorActiveEf);
                                        sMirrorInfo.goMirrorActiveEf = null;
                                    }
                                    m_lMirrorInfo[i] = sMirrorInfo;
                                }

                                // This second pass only starts the visuals through
                                // BM_StartMirrorShow, passing the sprite the target is shown to
                                // receive. The tiles themselves change at count 15, where the same
                                // per-layer conditions are tested again.
                                for(int i = 0; i < m_lMirrorInfo.Count; i++)
                                {
                                    sMirrorInfo = m_lMirrorInfo[i];

                                    for(int j = 0; j < sMirrorInfo.lMirrorData.Count; j++)
                                    {
                                        sMirrorData = sMirrorInfo.lMirrorData[j];
                                        iTarIdxY = sMirrorData.iTary;
                                        iTarIdxX = sMirrorData.iTarx;
                                        sTile = m_asTile[iTarIdxY, iTarIdxX];

                                        #region [ 쿠키 카피 - 기믹 키 ]
                                        switch(sMirrorData.sBaseInfo.i4B_123)
                                        {
                                            // i4B_123 values 1..3 stack: the difference plus what
                                            // the target already holds, capped at 3, indexes
                                            // m_asprBlocks. Example: difference 2 on a target at 2
                                            // gives 4, capped to 3.
                                            case 1: case 2: case 3:
                                                if(sMirrorData.sModiInfo.i4B_123 > 0 && BM_CheckCreateTileBlock(3, iTarIdxY, iTarIdxX, 0))
                                                {
                                                    iCount = sMirrorData.sModiInfo.i4B_123 + sTile.i4B_123;
                                                    if(iCount > 3) { iCount = 3; }
                                                    BM_StartMirrorShow(1, sMirrorInfo.iPosy, sMirrorInfo.iPosx, iTarIdxY, iTarIdxX, m_asprBlocks[iCount]);
                                                }
                                            break;

                                            case 7:
                                                // Value 7 does not stack. It is shown only when the
                                                // target does not already hold 7, using sprite 8.
                                                if(sMirrorData.sModiInfo.i4B_123 > 0 && BM_CheckCreateTileBlock(2, iTarIdxY, iTarIdxX, 0) && sMirrorData.sBaseInfo.i4B_123 != sTile.i4B_123)
                                                {
                                                    BM_StartMirrorShow(1, sMirrorInfo.iPosy, sMirrorInfo.iPosx, iTarIdxY, iTarIdxX, m_asprBlocks[8]);
                                                }
                                            break;
                                        }
                                        #endregion

                                        #region [ 쿠키 카피 - 독 ]
                                        switch(sMirrorData.sBaseInfo.i6B_123)
                                        {
                                            // i6B_123 values 1..5 stack but are counted from 0:
                                            // the difference plus the target minus 1, capped at 5,
                                            // selects m_asprBlocks[26 + iCount]. Example:
                                            // difference 1 on an empty target gives 0 and sprite
                                            // 26, while difference 4 on a target at 3 gives 6,
                                            // capped to 5 and sprite 31.
                                            case 1: case 2: case 3: case 4: case 5:
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(0, iTarIdxY, iTarIdxX, 0))
                                                {
                                                    iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123 - 1;
                                                    if(iCount > 5) { iCount = 5; }
                                                    BM_StartMirrorShow(1, sMirrorInfo.iPosy, sMirrorInfo.iPosx, iTarIdxY, iTarIdxX, m_asprBlocks[26 + iCount]);
                                                }
                                            break;

                                            case 6:
                                                // Value 6 is shown only when the target lacks it,
                                                // using sprite 31.
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(1, iTarIdxY, iTarIdxX, 0) && sMirrorData.sBaseInfo.i6B_123 != sTile.i6B_123)
                                                {
                                                    BM_StartMirrorShow(1, sMirrorInfo.iPosy, sMirrorInfo.iPosx, iTarIdxY, iTarIdxX, m_asprBlocks[31]);
                                                }
                                            break;

                                            // For 11..16, a difference of 11 or more is brought
                                            // down by 10 into 1..6, capped at 6, and selects
                                            // m_asprBlocks[186 + iCount - 1]. Example: base 13
                                            // over a selected tile at 0 gives 13, then 3, then
                                            // sprite 188.
                                            case 11: case 12: case 13: case 14: case 15: case 16:
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(5, iTarIdxY, iTarIdxX, 0))
                                                {
                                                    if(sMirrorData.sModiInfo.i6B_123 >= 11) { sMirrorData.sModiInfo.i6B_123 -= 10; }

                                                    iCount = sMirrorData.sModiInfo.i6B_123;
                                                    if(iCount > 6) { iCount = 6; }
                                                    BM_StartMirrorShow(1, sMirrorInfo.iPosy, sMirrorInfo.iPosx, iTarIdxY, iTarIdxX, m_asprBlocks[186 + iCount - 1]);
                                                }
                                            break;
                                        }
                                        #endregion
                                    }
                                }
                            }
                            else if(iShowtimeCnt == 15)
                            {
                                // On count 15 the copies are applied for live mirrors, with
                                // in-game effect 94 at each target. Each layer rechecks
                                // BM_CheckCreateTileBlock with the same type number used in the
                                // show pass.
                                int iTarIdxY, iTarIdxX, iCount;
                                _sMirrorInfo sMirrorInfo;
                                _sMirrorData sMirrorData;
                                float fDrawX, fDrawY;                                

                                #region [ 미러링 완료 ]
                                for(int i = 0; i < m_lMirrorInfo.Count; i++)
                                {
                                    sMirrorInfo = m_lMirrorInfo[i];
                                    if(!sMirrorInfo.bMirrorLive) { continue; }

                                    for(int j = 0; j < sMirrorInfo.lMirrorData.Count; j++)
                                    {
                                        sMirrorData = sMirrorInfo.lMirrorData[j];
                                        iTarIdxY = sMirrorData.iTary;
                                        iTarIdxX = sMirrorData.iTarx;
                                        sTile = m_asTile[iTarIdxY, iTarIdxX];

                                        // Pixel position is column times TILE_SIZE and minus row
                                        // times TILE_SIZE, so higher rows sit lower on screen.
                                        fDrawX = iTarIdxX * TILE_SIZE;
                                        fDrawY = -iTarIdxY * TILE_SIZE;

                                        switch(sMirrorData.sBaseInfo.i4B_123)
                                        {
                                            case 1: case 2: case 3:
                                                // Uses the same stacking rule as the show pass and
                                                // passes the capped count to BM_CreateTileBlock with
                                                // type 3.
                                                if(sMirrorData.sModiInfo.i4B_123 > 0 && BM_CheckCreateTileBlock(3, iTarIdxY, iTarIdxX, 0))
                                                {
                                                    iCount = sMirrorData.sModiInfo.i4B_123 + sTile.i4B_123;
                                                    if(iCount > 3) { iCount = 3; }
                                                    BM_CreateTileBlock(3, iTarIdxY, iTarIdxX, iCount);
                                                    StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
                                                }
                                            break;

                                            case 7:
                                                // For value 7 the effect plays first. If
                                                // BM_CreateTileBlock succeeds and a cookie object
                                                // sits on the target, that cookie is handed back to
                                                // m_opCookie's pool.
                                                if(sMirrorData.sModiInfo.i4B_123 > 0 && BM_CheckCreateTileBlock(2, iTarIdxY, iTarIdxX, 0) && sMirrorData.sBaseInfo.i4B_123 != sTile.i4B_123)
                                                {
                                                    StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
                                                    if(BM_CreateTileBlock(2, iTarIdxY, iTarIdxX, 7) && m_acCookie[iTarIdxY, iTarIdxX] != null)
                                                    {
                                                        m_opCookie.OPool_RemoveCookieItem(m_acCookie[iTarIdxY, iTarIdxX].gameObject);
                                                    }
                                                }
                                            break;
                                        }

                                        switch(sMirrorData.sBaseInfo.i6B_123)
                                        {
                                            case 1: case 2: case 3: case 4: case 5:
                                                // For 1..5 the effect plays even when nothing is
                                                // copied. iCount is computed from the tile read
                                                // earlier, before the target's i6B_123 is set to 0,
                                                // so the combined value goes to BM_CreateTileBlock
                                                // on an emptied layer. A successful create also
                                                // sends any cookie there back to the pool.
                                                StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(0, iTarIdxY, iTarIdxX, 0))
                                                {
                                                    iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123 - 1;
                                                    if(iCount > 5) { iCount = 5; }                                                    

                                                    m_asTile[iTarIdxY, iTarIdxX].i6B_123 = 0;
                                                    if(BM_CreateTileBlock(0, iTarIdxY, iTarIdxX, iCount))
                                                    {
                                                        if(m_acCookie[iTarIdxY, iTarIdxX] != null)
                                                        {
                                                            m_opCookie.OPool_RemoveCookieItem(m_acCookie[iTarIdxY, iTarIdxX].gameObject);
                                                        }                                                        
                                                    }
                                                }
                                            break;

                                            case 6:
                                                // Value 6 creates no tile block here. It plays
                                                // effect 94 plus character effect 29, placed with
                                                // positions from BM_PosCookie2Char for the target
                                                // column and row.
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(1, iTarIdxY, iTarIdxX, 0) && sMirrorData.sBaseInfo.i6B_123 != sTile.i6B_123)
                                                {
                                                    StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));

                                                    float fTarX = BM_PosCookie2Char(0, iTarIdxX, 0);
                                                    float fTarY = BM_PosCookie2Char(1, iTarIdxY, 0);
                                                    StartCoroutine(BM_CoStartCharEf(29, -1, 0, iTarIdxY, iTarIdxX, fTarX, fTarY));
                                                }
                                            break;

                                            case 11: case 12: case 13: case 14: case 15: case 16:
                                                // For 11..16 the effect plays unconditionally. The
                                                // difference is normalized as in the show pass, the
                                                // target's value is added, 10 is removed again when
                                                // the target was already 11 or more, and the result
                                                // is capped at 6. Example: difference 2 on a target
                                                // at 13 gives 15, then 5. The layer is zeroed before
                                                // BM_CreateTileBlock with type 5.
                                                StartCoroutine(BM_CoStartInGameEf(94, null, -1, -1, (int)fDrawX, (int)fDrawY));
                                                if(sMirrorData.sModiInfo.i6B_123 > 0 && BM_CheckCreateTileBlock(5, iTarIdxY, iTarIdxX, 0))
                                                {
                                                        
                                                    if(sMirrorData.sModiInfo.i6B_123 >= 11) { sMirrorData.sModiInfo.i6B_123 -= 10; }

                                                    iCount = sMirrorData.sModiInfo.i6B_123 + sTile.i6B_123;
                                                    if(sTile.i6B_123 >= 11) { iCount -= 10; }
                                                    if(iCount > 6) { iCount = 6; }

                                                    m_asTile[iTarIdxY, iTarIdxX].i6B_123 = 0;
                                                    BM_CreateTileBlock(5, iTarIdxY, iTarIdxX, iCount);
                                                }
                                            break;
                                        }
                                    }

                                    // The mirror's data is emptied after applying, so the trigger
                                    // check cannot fire for it again until new data is collected.
                                    m_lMirrorInfo[i].lMirrorData.Clear();
                                }
                                #endregion
                            }
                            else if(iShowtimeCnt > 15)
                            {
                                // The next frame after count 15 ends the show, so the mirror
                                // showtime spans 16 counted frames.
                                BM_SetShowtime(0, false);
                            }
                        break;
                        
                        
                        case 20:
                            iShowtimeCnt++;
                            if(iShowtimeCnt == 1)
                            {                                
                                int iCount, iRange, iDrawX, iDrawY;

                                #region [ 가드존 리셋 ]
                                // m_bCheckFlag is indexed relative to the window and cleared here,
                                // so fire targets chosen for all erupting volcanoes in this pass
                                // stay distinct.
                                for(int y = 0; y < 9; y++)
                                {
                                    for(int x = 0; x < 9; x++)
                                    {
                                        m_bCheckFlag[y, x] = false;
                                    }
                                }
                                #endregion

                                for(int i = 0; i < m_lVolcaChocoInfo.Count; i++)
                                {
                                    if(m_lVolcaChocoInfo[i].ix < m_iStartTile1 || m_lVolcaChocoInfo[i].ix >= m_iStartTile1 + 9) { continue; }
                                    if(m_lVolcaChocoInfo[i].iy < m_iStartTile2 || m_lVolcaChocoInfo[i].iy >= m_iStartTile2 + 9) { continue; }                                    

                                    // Only volcanoes that reached step 3 erupt. Their step goes
                                    // back to 0, color animation restarts, and the fire animation
                                    // coroutine runs again.
                                    if(m_lVolcaChocoInfo[i].iVolcaChocoStep == 3)
                                    {
                                        // The base draw position is the volcano's tile. Size 2
                                        // shifts 37 right and 37 down and size 3 shifts one full
                                        // tile, while any other size keeps the base. iDrawY then
                                        // adds 30 per size unit. Example: size 2 ends at x + 37
                                        // and y - 37 + 60.
                                        m_v3SetValue.Set(m_lVolcaChocoInfo[i].ix * TILE_SIZE, -m_lVolcaChocoInfo[i].iy * TILE_SIZE, 1);
                                        Vector3 v3DrawValue = m_v3SetValue;

                                        switch(m_lVolcaChocoInfo[i].iVolcaChocoSize)
                                        {
                                            case 1: m_v3SetValue.Set(v3DrawValue.x, v3DrawValue.y, v3DrawValue.z); break;                                        
                                            case 2: m_v3SetValue.Set(v3DrawValue.x + 37, v3DrawValue.y - 37, v3DrawValue.z); break;
                                            case 3: m_v3SetValue.Set(v3DrawValue.x + TILE_SIZE, v3DrawValue.y - TILE_SIZE, v3DrawValue.z); break;
                                        }
                                        iDrawX = (int)m_v3SetValue.x; iDrawY = (int)m_v3SetValue.y + 30 * m_lVolcaChocoInfo[i].iVolcaChocoSize;

                                        _sVolcaChocoInfo sInfoValue = m_lVolcaChocoInfo[i];
                                        sInfoValue.iVolcaChocoStep = 0;
                                        sInfoValue.bColorAni = true;
                                        m_lVolcaChocoInfo[i] = sInfoValue;
                                        StartCoroutine(BM_VolcanoChocoFireAni(i));

                                        #region [ 이펙트 ]
                                        // The effect id is 76, 77 or 78 for sizes 1, 2 and 3.
                                        StartCoroutine(BM_CoStartInGameEf(76 + m_lVolcaChocoInfo[i].iVolcaChocoSize - 1, null, 0, 0, iDrawX, iDrawY));
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)eSoundEffect.SOUND_SHOWTIME_FIRE);
                                        #endregion

                                        // Each eruption throws 1 to 3 fireballs, since integer
                                        // Random.Range excludes its upper bound.
                                        // agoVolcaChocoFireObj therefore needs at least three
                                        // objects, as iCount can reach 2.
                                        iRange = UnityEngine.Random.Range(1, 4); iCount = 0;
                                        m_iRunCnt = 0;
                                        m_bRunCntCheck = true;
                                        do
                                        {
                                            // BM_CheckWhileCnt is the only exit besides reaching
                                            // iRange, with m_iRunCnt and m_bRunCntCheck reset just
                                            // before the loop. A window with too few fitting tiles
                                            // therefore depends on it to end the search.
                                            if(BM_CheckWhileCnt()) { break; }
                                            iMvIdx1 = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                            iMvIdx2 = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                            // A target must have zero iD0_1 and iD0_2, must not be
                                            // blocked, must hold a moving cookie, and must not be
                                            // flagged yet; the flag index subtracts the window
                                            // origin.
                                            if(m_asTile[iMvIdx2, iMvIdx1].iD0_1 == 0 && m_asTile[iMvIdx2, iMvIdx1].iD0_2 == 0 && 
                                               !BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) && BM_IsCookieTile(iMvIdx2, iMvIdx1) && !m_bCheckFlag[iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1])
                                            {
                                                m_bCheckFlag[iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1] = true;
                                                #region [ 이펙트 ]
                                                StartCoroutine(BM_CoStartInGameEf(73, null, i, iCount, iDrawX, iDrawY));
                                                // The flight target packs row and column as row *
                                                // 100 + column. Example: row 5, column 7 gives 507.
                                                StartCoroutine(BM_CoFlyUIObject(m_lVolcaChocoInfo[i].agoVolcaChocoFireObj[iCount], 5, iMvIdx2 * 100 + iMvIdx1, 3, 2, 1f, iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE));
                                                #endregion
                                                iCount++;
                                            }
                                        } while(iCount < iRange);
                                    }
                                }
                            }
                            else if(iShowtimeCnt > 40)
                            {
                                // After more than 40 frames the eruption flag is cleared and the
                                // showtime ends.
                                m_iVolcanoChocoCheckShowTime = 0;
                                BM_SetShowtime(0, false);
                            }
                        break;
                        
                        
                        case 21:
                            iShowtimeCnt++;
                            if(iShowtimeCnt == 1)
                            {                                
                                int iCount;
                                _sVolcaChocoCheck sVolcaCheck;

                                #region [ 초코 체크 ]
                                // Every SPC_ASH tile in the window is collected with group 0,
                                // meaning unassigned. Each coordinate is visited once, so the
                                // Contains test never finds a duplicate here.
                                m_lVolcaChocoCheck.Clear();
                                for(int y = m_iStartTile2; y < m_iStartTile2 + 9; y++)
                                {
                                    for(int x = m_iStartTile1; x < m_iStartTile1 + 9; x++)
                                    {
                                        if(m_asTile[y, x].i4B_123 == (int)eSpawnRatio.SPC_ASH)
                                        {
                                            sVolcaCheck.ix = x;
                                            sVolcaCheck.iy = y;
                                            sVolcaCheck.iVolcaChocoGroupN = 0;
                                            if(!m_lVolcaChocoCheck.Contains(sVolcaCheck))
                                            {
                                                m_lVolcaChocoCheck.Add(sVolcaCheck);
                                            }
                                        }
                                    }
                                }
                                #endregion

                                if(m_lVolcaChocoCheck.Count > 0)
                                {
                                    #region [ 초코 작업 그룹 체크 ]
                                    // Groups are labelled by flood fill. Each unlabelled entry
                                    // opens a new group number. Passes then repeat, giving any
                                    // unlabelled entry one step up, down, left or right of a
                                    // labelled one that entry's number, until a pass changes
                                    // nothing. iCount ends one above the last group number.
                                    // Example: ash at (3,3), (3,4) and (6,6) gives group 1 to the
                                    // first two, group 2 to the third, and iCount 3.
                                    iCount = 1;
                                    for(int i = 0; i < m_lVolcaChocoCheck.Count; i++)
                                    {
                                        if(m_lVolcaChocoCheck[i].iVolcaChocoGroupN == 0)
                                        {
                                            sVolcaCheck = m_lVolcaChocoCheck[i];
                                            sVolcaCheck.iVolcaChocoGroupN = iCount++;
                                            m_lVolcaChocoCheck[i] = sVolcaCheck;
                                            m_iRunCnt = 0;
                                            m_bRunCntCheck = true;
                                            while(true)
                                            {
                                                bFlag = true;
                                                for(int j = 0; j < m_lVolcaChocoCheck.Count; j++)
                                                {
                                                    if(m_lVolcaChocoCheck[j].iVolcaChocoGroupN > 0)
                                                    {
                                                        for(int k = 0; k < m_lVolcaChocoCheck.Count; k++)
                                                        {
                                                            if(k == j) { continue; }
                                                            if(m_lVolcaChocoCheck[k].iVolcaChocoGroupN == 0)
                                                            {
                                                                for(int z = 1; z <= 4; z++) // 상하좌우 4방향 체크
                                                                {                                                
                                                                    switch(z)
                                                                    {
                                                                        case 1: iMvIdx1 = m_lVolcaChocoCheck[j].ix; iMvIdx2 = m_lVolcaChocoCheck[j].iy + 1; break;
                                                                        case 2: iMvIdx1 = m_lVolcaChocoCheck[j].ix; iMvIdx2 = m_lVolcaChocoCheck[j].iy - 1; break;
                                                                        case 3: iMvIdx1 = m_lVolcaChocoCheck[j].ix - 1; iMvIdx2 = m_lVolcaChocoCheck[j].iy; break;
                                                                        case 4: iMvIdx1 = m_lVolcaChocoCheck[j].ix + 1; iMvIdx2 = m_lVolcaChocoCheck[j].iy; break;
                                                                    }

                                                                    if(iMvIdx1 == m_lVolcaChocoCheck[k].ix && iMvIdx2 == m_lVolcaChocoCheck[k].iy)
                                                                    {
                                                                        sVolcaCheck = m_lVolcaChocoCheck[k];
                                                                        sVolcaCheck.iVolcaChocoGroupN = m_lVolcaChocoCheck[j].iVolcaChocoGroupN;
                                                                        m_lVolcaChocoCheck[k] = sVolcaCheck;
                                                                        bFlag = false;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // bFlag stays true only when a full pass labelled
                                                // nothing. BM_CheckWhileCnt also ends the loop.
                                                if(bFlag) { break; }
                                                if(BM_CheckWhileCnt()) { break; }
                                            }
                                        }
                                    }
                                    #endregion

                                    #region [ 초코 변환 ]
                                    // Each group spreads once. Its tiles are gathered, then a
                                    // random member and a random direction 1..4 (row + 1, row - 1,
                                    // column - 1, column + 1) are tried until the neighbour passes
                                    // the test below.
                                    for(int i = 1; i < iCount; i++)
                                    {
                                        m_lVolcaChocoRemove.Clear();
                                        for(int j = 0; j < m_lVolcaChocoCheck.Count; j++)
                                        {
                                            if(m_lVolcaChocoCheck[j].iVolcaChocoGroupN == i)
                                            {
                                                _sPos sCheckValue;
                                                sCheckValue.iPosx = m_lVolcaChocoCheck[j].ix;
                                                sCheckValue.iPosy = m_lVolcaChocoCheck[j].iy;
                                                m_lVolcaChocoRemove.Add(sCheckValue);
                                            }
                                        }

                                        if(m_lVolcaChocoRemove.Count > 0)
                                        {
                                            m_iRunCnt = 0;
                                            m_bRunCntCheck = true;
                                            while(true)
                                            {
                                                int iCheckCnt = UnityEngine.Random.Range(0, m_lVolcaChocoRemove.Count);
                                                int iCheckDir = UnityEngine.Random.Range(1, 5);
                                                switch(iCheckDir)
                                                {
                                                    case 1: iMvIdx1 = m_lVolcaChocoRemove[iCheckCnt].iPosx; iMvIdx2 = m_lVolcaChocoRemove[iCheckCnt].iPosy + 1; break;
                                                    case 2: iMvIdx1 = m_lVolcaChocoRemove[iCheckCnt].iPosx; iMvIdx2 = m_lVolcaChocoRemove[iCheckCnt].iPosy - 1; break;
                                                    case 3: iMvIdx1 = m_lVolcaChocoRemove[iCheckCnt].iPosx - 1; iMvIdx2 = m_lVolcaChocoRemove[iCheckCnt].iPosy; break;
                                                    case 4: iMvIdx1 = m_lVolcaChocoRemove[iCheckCnt].iPosx + 1; iMvIdx2 = m_lVolcaChocoRemove[iCheckCnt].iPosy; break;
                                                }
                        
                                                // The neighbour needs zero iD0_1 and iD0_2, must not
                                                // be blocked, must be a cookie tile, and must hold a
                                                // moving cookie or already be ash. It then gets an
                                                // SPC_ASH block and BM_CheckVolcanoChocoAshActive is
                                                // called. An ash neighbour is accepted as well,
                                                // which ends that group's attempt.
                                                if(m_asTile[iMvIdx2, iMvIdx1].iD0_1 == 0 && m_asTile[iMvIdx2, iMvIdx1].iD0_2 == 0 && !BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsCookieTile(iMvIdx2, iMvIdx1))
                                                {
                                                    if(BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) || m_asTile[iMvIdx2, iMvIdx1].i4B_123 == (int)eSpawnRatio.SPC_ASH)
                                                    {
                                                        BM_CreateTileBlock(7, iMvIdx2, iMvIdx1, (int)eSpawnRatio.SPC_ASH);
                                                        BM_CheckVolcanoChocoAshActive(iMvIdx2, iMvIdx1);
                                                        break;
                                                    }
                                                }
                                                if(BM_CheckWhileCnt()) { break; }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            else if(iShowtimeCnt > 20)
                            {
                                // After more than 20 frames the ash flag is cleared and the
                                // showtime ends.
                                m_iVolcanoChocoCheckShowTime2 = 0;
                                BM_SetShowtime(0, false);
                            }
                        break;

                        
                        case 22:
                            iShowtimeCnt++;
                            if(iShowtimeCnt == 1)
                            {
                                int iIndex;
                                _sSlotMachineInfo sSlotInfo;

                                #region [ 가드존 리셋 ]
                                for(int y = 0; y < 9; y++)
                                {
                                    for(int x = 0; x < 9; x++)
                                    {
                                        m_bCheckFlag[y, x] = false;
                                    }
                                }
                                #endregion

                                // The trigger test is repeated for every group, and iIndex keeps
                                // the group's first entry. Every qualifying group fires in this
                                // pass, not just the first.
                                for(int i = 1; i <= m_iSlotMachineMaxIdxCnt; i++)
                                {
                                    iOffset = -1; iIndex = -1;
                                    for(int j = 0; j < m_lSlotMachineInfo.Count; j++)
                                    {
                                        if(m_lSlotMachineInfo[j].iSlotMachineIndex == i)
                                        {
                                            if(m_lSlotMachineInfo[j].bComplete == true || m_lSlotMachineInfo[j].bMakeCookie == true || m_lSlotMachineInfo[j].iSlotMachineAniCnt > -1)
                                            {
                                                iOffset = -1;
                                                break;
                                            }
                                            
                                            iIdxX = m_lSlotMachineInfo[j].ix; iIdxY = m_lSlotMachineInfo[j].iy;
                                            if(iIdxX < m_iStartTile1 || iIdxX >= m_iStartTile1 + 9)
                                            {
                                                iOffset = -1;
                                                break;
                                            }

                                            if(iIdxY < m_iStartTile2 || iIdxY >= m_iStartTile2 + 9)
                                            {
                                                iOffset = -1;
                                                break;
                                            }

                                            if(iOffset == -1)
                                            {
                                                iOffset = m_lSlotMachineInfo[j].iSlotMachineCurImgNum;
                                                iIndex = j;
                                            }
                                            else
                                            {
                                                if(iOffset != m_lSlotMachineInfo[j].iSlotMachineCurImgNum)
                                                {
                                                    iOffset = -1;
                                                    break;
                                                }
                                            }
                                        }                                        
                                    }

                                    if(iOffset > -1 && iIndex > -1)
                                    {
                                        // Only that first entry is marked bMakeCookie. That alone
                                        // makes the group fail the idle test afterwards until the
                                        // flag is cleared, so the group cannot trigger again
                                        // meanwhile. BM_coSlotMachineReset then runs for the group
                                        // number.
                                        sSlotInfo = m_lSlotMachineInfo[iIndex];
                                        sSlotInfo.bMakeCookie = true;
                                        m_lSlotMachineInfo[iIndex] = sSlotInfo;

                                        StartCoroutine(BM_coSlotMachineReset(m_lSlotMachineInfo[iIndex].iSlotMachineIndex));

                                        // The shared image number doubles as the sprite index into
                                        // m_asprBlocks. The new block object uses the MACHINE
                                        // sorting order on the TILE layer under trEtc, placed at
                                        // the first entry's tile shifted 37 down, with zero
                                        // rotation and unit scale.
                                        int iOrder = m_lSlotMachineInfo[iIndex].iSlotMachineCurImgNum;
                                        var goMachineBlock = Instantiate(m_goBlocks);
                                        goMachineBlock.GetComponent<SpriteRenderer>().sortingOrder = (int)eCookieSortingOrder.MACHINE;
                                        goMachineBlock.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[iOrder];

                                        goMachineBlock.layer = (int)BM_eLayer.TILE;
                                        goMachineBlock.transform.parent = trEtc;
                                        goMachineBlock.transform.localPosition = new UnityEngine.Vector3(m_lSlotMachineInfo[iIndex].ix * TILE_SIZE, -m_lSlotMachineInfo[iIndex].iy * TILE_SIZE - 37, 0);
                                        goMachineBlock.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 0));
                                        goMachineBlock.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

                                        // SOUND_SLOT                                                                                                                                      
                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)eSoundEffect.SOUND_SLOT);

                                        // A random window tile that is not blocked, holds a moving
                                        // cookie with a cookie object, and is not flagged receives
                                        // the block through BM_CoFlyUIObject.
                                        m_iRunCnt = 0;
                                        m_bRunCntCheck = true;
                                        while(true)
                                        {
                                            // If BM_CheckWhileCnt ends the search, the
                                            // instantiated block is destroyed so it does not stay
                                            // in the scene.
                                            if(BM_CheckWhileCnt()) { Destroy(goMachineBlock); break; }
                                            iMvIdx1 = UnityEngine.Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                                            iMvIdx2 = UnityEngine.Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                                            if(!BM_IsBlockTile(iMvIdx2, iMvIdx1) && BM_IsMovingCookieTile(iMvIdx2, iMvIdx1) && BM_IsCookieTile(iMvIdx2, iMvIdx1) && m_acCookie[iMvIdx2, iMvIdx1] != null && !m_bCheckFlag[iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1])
                                            {
                                                m_bCheckFlag[iMvIdx2 - m_iStartTile2, iMvIdx1 - m_iStartTile1] = true;
                                                // The flight code packs image, row and column as
                                                // image * 10000 + row * 100 + column. Example: image
                                                // 5 at row 3, column 7 gives 50307.
                                                StartCoroutine(BM_CoFlyUIObject(goMachineBlock, 8, iOrder * 10000 + iMvIdx2 * 100 + iMvIdx1, 3, 2, 1f, iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE));
                                                break;
                                            }
                                        }
                                    }
                                }                                
                            }
                            else if(iShowtimeCnt > 30)
                            {
                                // After more than 30 frames the slot showtime ends.
                                BM_SetShowtime(0, false);
                            }
                        break;                        
                    }
                }
            }

            // One yield per iteration means each check and each showtime step happens at most once
            // per frame.
            yield return null;
        }
    }
}
