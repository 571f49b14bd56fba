/*
 * Turns one triggered special cookie into board effects. BM_CalExplodeSpecialCookie reads an entry
 * of lShowtimeExplode, picks a pattern from its iSCookieType, and calls ExplodeSpecialCookie once
 * or several times with a pattern kind, an origin, a scope and timing. ExplodeSpecialCookie walks
 * the cells of that pattern inside the 9-by-9 play area that starts at column m_iStartTile1 and
 * row m_iStartTile2. For each cell that AbleCookieExplode accepts, it raises the entry's explode
 * count, tags the cookie with the entry's iShowtimeIndex, adds score and starts a delayed
 * coroutine; other cells get ShowtimeRemoveBlock. The list entry links the calls: its count times
 * the rainbow finish, and it is flagged bExplodeStart and handed to BM_DeleteShowList at the end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
    /// <summary>
    /// iExplodeKind chooses the pattern: -1 the origin and its partner, 0 a row, 1 a column, 2 a
    /// rectangle of iScopeX by iScopeY, 4 a colour sweep, 5 a colour sweep that turns cookies
    /// special, 6 an expanding ring, 7 changing one cookie's kind, 8 both diagonals. fExplodeTime
    /// is the delay of the first effect, and fExplodeTimeGap is added between later ones.
    /// iTempValue is passed only to effect 11 in the colour sweeps.
    /// </summary>
    private void ExplodeSpecialCookie(int iExplodeKind, int iIdx, int iIdxY, int iIdxX, int iScopeX, int iScopeY, float fExplodeTime, float fExplodeTimeGap, int iTempValue = 0) {
        _sShowtimeExplode sShowtime;
        BM_eCookieKind eSpecialKind;
        BM_cCookie cCookie;
        BM_cCookie cTarCookie;
        BM_eCookieColor eColor;
        BM_eCookieColor eCookieColor;
        int iX = 0;
        int iY = 0;
        int iTarY;
        int iTarX;
        int iOffsetX;
        int iOffsetY;
        int iSpecialLevel;
        int iScoreBonus = 0;
        float fTime;
        if (this.lShowtimeExplode.Count < 0) {
            Debug.Log("버그!!!!! - ExplodeSpecialCookie() lShowtimeExplode.Count < 0 ");
            return;
        }
        if (iIdx < 0 || iIdx >= this.lShowtimeExplode.Count) {
            Debug.Log("버그!!!!! - ExplodeSpecialCookie() iIdx < 0 || iIdx >= lShowtimeExplode.Count ");
            return;
        }
        // The entry holds the partner cell (iTarIdxX/iTarIdxY, -1 when unset) and the counters;
        // this local is stored back into the list at the end so the changes made below reach the
        // list.
        sShowtime = this.lShowtimeExplode[iIdx];
        iTarX = sShowtime.iTarIdxX;
        iTarY = sShowtime.iTarIdxY;
        // The bonus depends only on the entry's special type, so every cookie this call scores
        // gets the same bonus, except in the ring blast, which passes a fixed 3.
        iScoreBonus = BM_GetScoreBonusSCookieType(sShowtime.iSCookieType);
        switch (iExplodeKind) {
            // Scores and explodes the origin cell and, when both are non-negative, the cell at row
            // iScopeY and column iScopeX; callers pass the partner's X and Y in those two slots.
            case -1:
                if (this.m_acCookie[iIdxY, iIdxX] != null) {
                    BM_SetGameScoreValue(this.m_acCookie[iIdxY, iIdxX], this.m_iAutoMatchingCnt, iScoreBonus);
                    base.StartCoroutine(this.m_acCookie[iIdxY, iIdxX].ShowtimeCookie(5, fExplodeTime));
                }
                if (iScopeY > -1 && iScopeX > -1 && this.m_acCookie[iScopeY, iScopeX] != null) {
                    BM_SetGameScoreValue(this.m_acCookie[iScopeY, iScopeX], this.m_iAutoMatchingCnt, iScoreBonus);
                    base.StartCoroutine(this.m_acCookie[iScopeY, iScopeX].ShowtimeCookie(5, fExplodeTime));
                    break;
                }
                break;
            case 0:
                // The right half and the left half each restart at fExplodeTime, so the row
                // spreads outward from the origin at the same pace in both directions.
                fTime = fExplodeTime;
                for (int i = 0; i < 9; i++) {
                    iX = iIdxX + i;
                    iY = iIdxY;
                    // Only the column is range-checked here, so callers must pass a row that lies
                    // inside the array.
                    if (iX >= this.m_iStartTile1 && iX < this.m_iStartTile1 + 9) {
                        cCookie = this.m_acCookie[iY, iX];
                        if (this.AbleCookieExplode(cCookie)) {
                            // Setting m_iShowListIdx claims the cookie: AbleCookieExplode rejects
                            // any cookie whose m_iShowListIdx is not 0, so an overlapping sweep or
                            // a later pass skips it.
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            // The origin cell (step 0) uses showtime kind 5, and every other cell
                            // uses kind 0.
                            if (i == 0) {
                                base.StartCoroutine(cCookie.ShowtimeCookie(5, fTime));
                            }
                            else {
                                base.StartCoroutine(cCookie.ShowtimeCookie(0, fTime));
                            }
                        }
                        else {
                            // A cell whose cookie cannot explode (null, water drop, blocked tile
                            // or busy cookie) is passed to ShowtimeRemoveBlock at the same delay
                            // instead.
                            base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fTime));
                        }
                        // The delay only grows for cells on the board: with a 0.03 gap, the third
                        // cell from the origin fires at fExplodeTime + 0.06.
                        fTime += fExplodeTimeGap;
                    }
                }
                fTime = fExplodeTime;
                for (int j = 0; j < 9; j++) {
                    iX = iIdxX - j;
                    iY = iIdxY;
                    if (iX >= this.m_iStartTile1 && iX < this.m_iStartTile1 + 9) {
                        cCookie = this.m_acCookie[iY, iX];
                        if (this.AbleCookieExplode(cCookie)) {
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            if (j == 0) {
                                base.StartCoroutine(cCookie.ShowtimeCookie(5, fTime));
                            }
                            else {
                                base.StartCoroutine(cCookie.ShowtimeCookie(0, fTime));
                            }
                        }
                        else {
                            base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fTime));
                        }
                        fTime += fExplodeTimeGap;
                    }
                }
                break;
            case 1:
                // Same as the row sweep with the axes swapped: only the row is bounds-checked,
                // against m_iStartTile2.
                fTime = fExplodeTime;
                for (int k = 0; k < 9; k++) {
                    iX = iIdxX;
                    iY = iIdxY + k;
                    if (iY >= this.m_iStartTile2 && iY < this.m_iStartTile2 + 9) {
                        cCookie = this.m_acCookie[iY, iX];
                        if (this.AbleCookieExplode(cCookie)) {
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            if (k == 0) {
                                base.StartCoroutine(cCookie.ShowtimeCookie(5, fTime));
                            }
                            else {
                                base.StartCoroutine(cCookie.ShowtimeCookie(0, fTime));
                            }
                        }
                        else {
                            base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fTime));
                        }
                        fTime += fExplodeTimeGap;
                    }
                }
                fTime = fExplodeTime;
                for (int l = 0; l < 9; l++) {
                    iX = iIdxX;
                    iY = iIdxY - l;
                    if (iY >= this.m_iStartTile2 && iY < this.m_iStartTile2 + 9) {
                        cCookie = this.m_acCookie[iY, iX];
                        if (this.AbleCookieExplode(cCookie)) {
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            if (l == 0) {
                                base.StartCoroutine(cCookie.ShowtimeCookie(5, fTime));
                            }
                            else {
                                base.StartCoroutine(cCookie.ShowtimeCookie(0, fTime));
                            }
                        }
                        else {
                            base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fTime));
                        }
                        fTime += fExplodeTimeGap;
                    }
                }
                break;
            case 2:
                // Integer division centres the box on the origin: a scope of 3 gives offsets -1 to
                // 1, and a scope of 7 gives -3 to 3.
                iOffsetX = -iScopeX / 2;
                iOffsetY = -iScopeY / 2;
                for (int m = iOffsetY; m < iOffsetY + iScopeY; m++) {
                    for (int n = iOffsetX; n < iOffsetX + iScopeX; n++) {
                        iX = iIdxX + n;
                        iY = iIdxY + m;
                        // Cells that fall outside the play area on either axis are skipped. Every
                        // cell in the box shares one delay, so the area goes off at once.
                        if (iX >= this.m_iStartTile1 && iX < this.m_iStartTile1 + 9) {
                            if (iY < this.m_iStartTile2 || iY >= this.m_iStartTile2 + 9) {
                                continue;
                            }
                            cCookie = this.m_acCookie[iY, iX];
                            if (this.AbleCookieExplode(cCookie)) {
                                sShowtime.iShowtimeExplodeCnt++;
                                cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                                BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                                base.StartCoroutine(cCookie.ShowtimeCookie(0, fExplodeTime));
                            }
                            else {
                                base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fExplodeTime));
                            }
                        }
                    }
                }
                break;
            case 3:
                break;
            case 4:
                // The target colour is the partner's colour, or the origin's colour when the
                // partner is itself a rainbow. With no partner (both indices -1) it is a random
                // entry of m_aiCookieKindData below m_iMaxCookieKind, minus 1. Random.Range with
                // ints excludes its upper bound.
                eColor = ((iTarY != -1 || iTarX != -1) ? ((this.m_acCookie[iTarY, iTarX].eMyKind != BM_eCookieKind.eRAINBOW) ? this.GetCookieColor(this.m_acCookie[iTarY, iTarX].eMyKind) : this.GetCookieColor(this.m_acCookie[iIdxY, iIdxX].eMyKind)) : ((BM_eCookieColor)(this.m_aiCookieKindData[UnityEngine.Random.Range(0, this.m_iMaxCookieKind)] - 1)));
                fExplodeTime += fRainBowStartWaitTime;
                // The first pass only starts the effects (13 on each matching cookie, 11 from the
                // origin towards it) and a sound, staggered by fExplodeTimeGap per match. The
                // origin cell is skipped.
                for (int iRow = this.m_iStartTile2; iRow < this.m_iStartTile2 + 9; iRow++) {
                    for (int iCol = this.m_iStartTile1; iCol < this.m_iStartTile1 + 9; iCol++) {
                        if (iCol == iIdxX && iRow == iIdxY) {
                            continue;
                        }
                        cCookie = this.m_acCookie[iRow, iCol];
                        // Kinds numbered 64 and above, and cookies AbleCookieExplode refuses, are
                        // left out of the sweep.
                        if (cCookie == null || ((int)cCookie.eMyKind >= 64) || !this.AbleCookieExplode(cCookie)) {
                            continue;
                        }
                        eCookieColor = this.GetCookieColor(cCookie.eMyKind);
                        if (eColor == eCookieColor) {
                            base.StartCoroutine(BM_CoStartInGameEf(13, this.m_acCookie[iRow, iCol], -1, -1, 0, 0, fExplodeTime, 0f, 0));
                            base.StartCoroutine(BM_CoStartInGameEf(11, this.m_acCookie[iIdxY, iIdxX], iRow, iCol, 0, 0, fExplodeTime, 0f, iTempValue));
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(26, fExplodeTime);
                            fExplodeTime += fExplodeTimeGap;
                        }
                    }
                }
                // The second pass runs a full second after the last effect was scheduled and sets
                // off every matching cookie at that single time with showtime kind 6, so the
                // effects finish before the cookies go.
                fExplodeTime += 1f;
                for (int iRow = this.m_iStartTile2; iRow < this.m_iStartTile2 + 9; iRow++) {
                    for (int iCol = this.m_iStartTile1; iCol < this.m_iStartTile1 + 9; iCol++) {
                        if (iCol == iIdxX && iRow == iIdxY) {
                            continue;
                        }
                        cCookie = this.m_acCookie[iRow, iCol];
                        if (cCookie == null || ((int)cCookie.eMyKind >= 64) || !this.AbleCookieExplode(cCookie)) {
                            continue;
                        }
                        eCookieColor = this.GetCookieColor(cCookie.eMyKind);
                        if (eColor == eCookieColor) {
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            base.StartCoroutine(cCookie.ShowtimeCookie(6, fExplodeTime));
                        }
                    }
                }
                break;
            case 5:
                // The colour comes from the partner, which must be set; otherwise the sweep is
                // only logged and skipped.
                fExplodeTime += fRainBowStartWaitTime;
                if (iTarY == -1 && iTarX == -1) {
                    Debug.Log("사이키 조합인데 타겟 인덱스가 세팅되어 있지 않음");
                    break;
                }
                eColor = this.GetCookieColor(this.m_acCookie[iTarY, iTarX].eMyKind);
                // The partner's special type 1, 2 or 3 maps to level 1, 2 or 4. Any other type
                // logs and ends the sweep.
                switch (this.GetCookieSpecialType(this.m_acCookie[iTarY, iTarX].eMyKind)) {
                    case 1:
                        iSpecialLevel = 1;
                        break;
                    case 2:
                        iSpecialLevel = 2;
                        break;
                    case 3:
                        iSpecialLevel = 4;
                        break;
                    default:
                        iSpecialLevel = -1;
                        break;
                }
                if (iSpecialLevel == -1) {
                    Debug.Log("사이키 조합인데 타겟 쿠키의 스페셜인덱스가 세팅되어 있지 않음");
                    break;
                }
                // The special kind is colour + 1 + level × m_iCookieColorCnt. For example, colour
                // 2, level 1 and 6 colours give kind 9.
                eSpecialKind = (BM_eCookieKind)((int)eColor + 1 + iSpecialLevel * this.m_iCookieColorCnt);
                for (int iRow = this.m_iStartTile2; iRow < this.m_iStartTile2 + 9; iRow++) {
                    for (int iCol = this.m_iStartTile1; iCol < this.m_iStartTile1 + 9; iCol++) {
                        if (iCol == iIdxX && iRow == iIdxY) {
                            continue;
                        }
                        cCookie = this.m_acCookie[iRow, iCol];
                        // Only plain cookies (special type 0) of the target colour are converted;
                        // cookies that are already special, and kinds 64 and above, are passed
                        // over.
                        if (cCookie == null || !this.AbleCookieExplode(cCookie) || this.GetCookieSpecialType(cCookie.eMyKind) != 0 || ((int)cCookie.eMyKind >= 64)) {
                            continue;
                        }
                        eCookieColor = this.GetCookieColor(cCookie.eMyKind);
                        if (eColor == eCookieColor) {
                            base.StartCoroutine(BM_CoStartInGameEf(13, this.m_acCookie[iRow, iCol], -1, -1, 0, 0, fExplodeTime, 0f, 0));
                            base.StartCoroutine(BM_CoStartInGameEf(11, this.m_acCookie[iIdxY, iIdxX], iRow, iCol, 0, 0, fExplodeTime, 0f, iTempValue));
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(26, fExplodeTime);
                            BM_eCookieKind eChangeCookie = eSpecialKind;
                            // For levels 1 and 2, each cookie has an even chance of taking the
                            // other of the two levels, one colour block up or down, so a mix of
                            // both kinds appears. Level 4 is always kept.
                            switch (iSpecialLevel) {
                                case 1:
                                    if (UnityEngine.Random.Range(0, 100) < 50) {
                                        eChangeCookie = eSpecialKind + this.m_iCookieColorCnt;
                                    }
                                    break;
                                case 2:
                                    if (UnityEngine.Random.Range(0, 100) < 50) {
                                        eChangeCookie = eSpecialKind - this.m_iCookieColorCnt;
                                    }
                                    break;
                            }
                            // eChangeCookie stores the kind the cookie becomes, and ShowtimeCookie
                            // kind 4 is started at the same staggered time as its effects.
                            cCookie.eChangeCookie = eChangeCookie;
                            sShowtime.iShowtimeExplodeCnt++;
                            cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                            BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                            base.StartCoroutine(cCookie.ShowtimeCookie(4, fExplodeTime));
                            fExplodeTime += fExplodeTimeGap;
                        }
                    }
                }
                break;
            case 6: {
                // Stays set while the ring spreads; the caller clears it later through
                // BM_Invoke_SpawnStop.
                this.bSpawnStop = true;
                cCookie = this.m_acCookie[iIdxY, iIdxX];
                cTarCookie = this.m_acCookie[iTarY, iTarX];
                // The centre is the pixel midpoint between the origin cookie and its partner. Y is
                // negated because rows grow downward while screen Y grows upward. Both cells must
                // hold cookies here.
                int iCenterX = (int)((cCookie.iCol + cTarCookie.iCol) / 2f * TILE_SIZE);
                int iCenterY = -(int)((cCookie.iRow + cTarCookie.iRow) / 2f * TILE_SIZE);
                base.StartCoroutine(BM_CoStartInGameEf(6, cCookie, -1, -1, iCenterX, iCenterY, fExplodeTime, 0f));
                int iPosX;
                int iPosY;
                // The radius grows by 37.68 per step until it reaches 942, which makes about 25
                // rings, each one fExplodeTimeGap later than the last.
                float fRadiusStep = 37.68f;
                float fRadius = 0f;
                // m_bCheckFlag uses coordinates relative to the play area and marks cells already
                // handled, so each cell explodes only in the first ring that reaches it.
                for (int iRow = 0; iRow < 9; iRow++) {
                    for (int iCol = 0; iCol < 9; iCol++) {
                        this.m_bCheckFlag[iRow, iCol] = false;
                    }
                }
                // Resetting m_iRunCnt and setting m_bRunCntCheck prepares BM_CheckWhileCnt, which
                // can end the loop early by returning true.
                this.m_iRunCnt = 0;
                this.m_bRunCntCheck = true;
                while (fRadius < 942f) {
                    if (BM_CheckWhileCnt()) {
                        break;
                    }
                    for (int iRow = this.m_iStartTile2; iRow < this.m_iStartTile2 + 9; iRow++) {
                        for (int iCol = this.m_iStartTile1; iCol < this.m_iStartTile1 + 9; iCol++) {
                            if (this.m_bCheckFlag[iRow - this.m_iStartTile2, iCol - this.m_iStartTile1]) {
                                continue;
                            }
                            iPosX = iCol * TILE_SIZE;
                            iPosY = -iRow * TILE_SIZE;
                            // A cell is in range when the squared distance from its top-left pixel
                            // position to the centre is at most radius squared, which avoids a
                            // square root.
                            if (!(BM_DistSquared(iPosX, iPosY, iCenterX, iCenterY) <= fRadius * fRadius)) {
                                continue;
                            }
                            this.m_bCheckFlag[iRow - this.m_iStartTile2, iCol - this.m_iStartTile1] = true;
                            cCookie = this.m_acCookie[iRow, iCol];
                            if (this.AbleCookieExplode(cCookie)) {
                                sShowtime.iShowtimeExplodeCnt++;
                                cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                                BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, 3);
                                base.StartCoroutine(cCookie.ShowtimeCookie(2, fExplodeTime));
                            }
                            else {
                                base.StartCoroutine(this.ShowtimeRemoveBlock(2, iRow, iCol, fExplodeTime));
                            }
                        }
                    }
                    fExplodeTime += fExplodeTimeGap;
                    fRadius += fRadiusStep;
                }
                break;
            }
            case 7:
                // Needs a set partner whose kind is below 64; the origin is changed only when its
                // own kind is also below 64.
                if (iTarY == -1 && iTarX == -1) {
                    break;
                }
                eColor = this.GetCookieColor(this.m_acCookie[iTarY, iTarX].eMyKind);
                if ((int)this.m_acCookie[iTarY, iTarX].eMyKind >= 64) {
                    break;
                }
                cCookie = this.m_acCookie[iIdxY, iIdxX];
                if ((int)cCookie.eMyKind < 64) {
                    // With iScopeX 5, only the sprite is swapped: the index is 44 + the origin's
                    // own colour + m_iCookieColorCnt, and the sorting order is set to -2499.
                    if (iScopeX == 5) {
                        eColor = this.GetCookieColor(cCookie.eMyKind);
                        int iSpriteIdx = 44 + (int)eColor + this.m_iCookieColorCnt;
                        cCookie.SetSpriteRendererValue();
                        cCookie.sprrdrCookie.sprite = this.m_asprBlocks[iSpriteIdx];
                        cCookie.sprrdrCookie.sortingOrder = -2499;
                    }
                    else {
                        // For other iScopeX values, the kind is built as colour + 1 + iScopeX ×
                        // m_iCookieColorCnt from the partner's colour, applied with ChangeCookie
                        // under the entry's iShowtimeIndex, and pulsed to 1.3 scale.
                        cCookie.eChangeCookie = (BM_eCookieKind)((int)eColor + 1 + iScopeX * this.m_iCookieColorCnt);
                        this.ChangeCookie(cCookie, this.lShowtimeExplode[iIdx].iShowtimeIndex);
                        cCookie.cTweenScale.BM_AddScalePingpong(cCookie.cScale, cCookie.gameObject, 1f, 1f, 1.3f, 1.3f, 0.2f);
                    }
                }
                break;
            case 8: {
                cCookie = this.m_acCookie[iIdxY, iIdxX];
                cCookie.transform.Find("Sprite").GetComponent<Animation>().Play("StartButton_scale");
                // Each step moves one cell further along all four diagonals at once; the delay
                // grows per step, not per cell. Step 0 hits the origin in all four directions, but
                // only the first visit passes AbleCookieExplode.
                for (int iStep = 0; iStep < 9; iStep++) {
                    for (int iDir = 0; iDir < 4; iDir++) {
                        switch (iDir) {
                            case 0:
                                iX = iIdxX + iStep;
                                iY = iIdxY + iStep;
                                break;
                            case 1:
                                iX = iIdxX - iStep;
                                iY = iIdxY + iStep;
                                break;
                            case 2:
                                iX = iIdxX + iStep;
                                iY = iIdxY - iStep;
                                break;
                            case 3:
                                iX = iIdxX - iStep;
                                iY = iIdxY - iStep;
                                break;
                        }
                        if (iX >= this.m_iStartTile1 && iX < this.m_iStartTile1 + 9 && iY >= this.m_iStartTile2 && iY < this.m_iStartTile2 + 9) {
                            cCookie = this.m_acCookie[iY, iX];
                            if (this.AbleCookieExplode(cCookie)) {
                                sShowtime.iShowtimeExplodeCnt++;
                                cCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
                                BM_SetGameScoreValue(cCookie, this.m_iAutoMatchingCnt, iScoreBonus);
                                if (iStep == 0) {
                                    base.StartCoroutine(cCookie.ShowtimeCookie(5, fExplodeTime));
                                }
                                else {
                                    base.StartCoroutine(cCookie.ShowtimeCookie(0, fExplodeTime));
                                }
                            }
                            else {
                                base.StartCoroutine(this.ShowtimeRemoveBlock(2, iY, iX, fExplodeTime));
                            }
                        }
                    }
                    fExplodeTime += fExplodeTimeGap;
                }
                break;
            }
        }
        // Stores the updated counters back. BM_CalExplodeSpecialCookie reads iShowtimeExplodeCnt
        // from the list right after a colour sweep.
        this.lShowtimeExplode[iIdx] = sShowtime;
    }

    /// <summary>
    /// Returns true only for a cookie that exists, is not a water drop, sits on a tile whose
    /// i6B_123 is outside 11 to 16, and is not in a showtime, fixed, dying or moving. Its
    /// m_iShowListIdx must also still be 0.
    /// </summary>
    private bool AbleCookieExplode(BM_cCookie cSelCookie) {
        if (cSelCookie != null) {
            if (cSelCookie.eMyKind == BM_eCookieKind.WATERDROP) {
                return false;
            }
            _sTileInfo sTileInfo = this.m_asTile[cSelCookie.iRow, cSelCookie.iCol];
            if (sTileInfo.i6B_123 >= 11 && sTileInfo.i6B_123 <= 16) {
                return false;
            }
            if (!cSelCookie.bShowtime && !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving && cSelCookie.m_iShowListIdx == 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns without marking or deleting the entry when the origin cell is empty. Otherwise it
    /// runs the pattern for the entry's iSCookieType, marks bExplodeStart and hands iShowtimeIndex
    /// to BM_DeleteShowList.
    /// </summary>
    public void BM_CalExplodeSpecialCookie(int iIdx) {
        _sShowtimeExplode sShowtime = this.lShowtimeExplode[iIdx];
        int iY;
        int iX = sShowtime.iIdxX;
        iY = sShowtime.iIdxY;
        int iTarY;
        int iTarX;
        BM_cCookie cCookie = this.m_acCookie[iY, iX];
        if (cCookie == null) {
            return;
        }
        iTarX = sShowtime.iTarIdxX;
        iTarY = sShowtime.iTarIdxY;
        switch (sShowtime.iSCookieType) {
            // A row blast: DieCookie goes first, then the row sweep with a 0.03 step, two effects,
            // a sound, and BM_CoiSpawnStop on the origin for 0.83 seconds.
            case 1:
                if (this.m_acCookie[iY, iX] != null) {
                    DieCookie(3, m_acCookie[iY, iX]);
                }
                ExplodeSpecialCookie(0, iIdx, iY, iX, 0, 0, 0f, 0.03f);
                base.StartCoroutine(BM_CoStartInGameEf(0, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(1, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(19, 0f);
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX, 0.83f));
                break;
            case 2:
                if (this.m_acCookie[iY, iX] != null) {
                    DieCookie(3, m_acCookie[iY, iX]);
                }
                ExplodeSpecialCookie(1, iIdx, iY, iX, 0, 0, 0f, 0.03f);
                base.StartCoroutine(BM_CoStartInGameEf(99, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(100, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(19, 0f);
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX, 0.83f));
                break;
            // A 3-by-3 area blast, all at 0.01 seconds.
            case 3:
                if (this.m_acCookie[iY, iX] != null) {
                    DieCookie(3, m_acCookie[iY, iX]);
                }
                base.StartCoroutine(BM_CoStartInGameEf(4, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                ExplodeSpecialCookie(2, iIdx, iY, iX, 3, 3, 0.01f, 0f);
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(21, 0.01f);
                break;
            case 4:
                // m_iRainbowCenterIndex cycles from 0 to BM_Max_Rainbow_Center - 1 and picks the
                // centre effect passed to effect 12 and to effect 11 in the sweep.
                this.m_iRainbowCenterIndex++;
                if (this.m_iRainbowCenterIndex >= BM_Max_Rainbow_Center) {
                    this.m_iRainbowCenterIndex = 0;
                }
                this.ExplodeSpecialCookie(4, iIdx, iY, iX, iTarX, iTarY, 0.5f, 0.1f, this.m_iRainbowCenterIndex);
                _sShowtimeExplode sUpdated = this.lShowtimeExplode[iIdx];
                int iShowtimeExplodeCnt = sUpdated.iShowtimeExplodeCnt;
                // This delay mirrors the sweep's own timing: start 0.5, plus 0.1 per counted
                // cookie, plus fRainBowStartWaitTime, plus the one-second pause. With 10 cookies
                // and a wait of 0.5, it is 3.0 seconds.
                float fExplodeDelay = 0.5f + iShowtimeExplodeCnt * 0.1f + fRainBowStartWaitTime + 1f;
                int iPosX;
                int iPosY;
                // Effect 12 is placed at the origin, or halfway between origin and partner. For
                // example, columns 3 and 4 give 3.5 × TILE_SIZE.
                if (iTarY == -1 && iTarX == -1) {
                    iPosX = iX * TILE_SIZE;
                    iPosY = -iY * TILE_SIZE;
                }
                else {
                    iPosX = (int)((iX + (iTarX - iX) / 2f) * TILE_SIZE);
                    iPosY = (int)(-(iY + (iTarY - iY) / 2f) * TILE_SIZE);
                }
                base.StartCoroutine(BM_CoStartInGameEf(12, null, -1, -1, iPosX, iPosY, 0.3f, fExplodeDelay, this.m_iRainbowCenterIndex));
                // The origin and its partner explode only once the swept cookies have gone.
                this.ExplodeSpecialCookie(-1, iIdx, iY, iX, iTarX, iTarY, fExplodeDelay, 0f, 0);
                break;
            // A cross blast: a row sweep and a column sweep through the origin, then the origin
            // and partner pair.
            case 5:
                this.ExplodeSpecialCookie(0, iIdx, iY, iX, 0, 0, 0f, 0.03f, 0);
                base.StartCoroutine(BM_CoStartInGameEf(0, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(1, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                this.ExplodeSpecialCookie(1, iIdx, iY, iX, 0, 0, 0f, 0.03f, 0);
                base.StartCoroutine(BM_CoStartInGameEf(99, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(100, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                this.ExplodeSpecialCookie(-1, iIdx, iY, iX, iTarX, iTarY, 0f, 0f);
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX, 0.83f));
                break;
            case 6:
                base.StartCoroutine(BM_CoStartInGameEf(101, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(102, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(103, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                base.StartCoroutine(BM_CoStartInGameEf(104, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0f, 0f));
                // Three rows through the origin start at 0.47 seconds, and three columns through
                // it start at 1.14 seconds; spawning is held on the five centre cells for 1.8
                // seconds.
                this.ExplodeSpecialCookie(0, iIdx, iY, iX, 0, 0, 0.47f, 0.03f, 0);
                this.ExplodeSpecialCookie(0, iIdx, iY + 1, iX, 0, 0, 0.47f, 0.03f, 0);
                this.ExplodeSpecialCookie(0, iIdx, iY - 1, iX, 0, 0, 0.47f, 0.03f, 0);
                this.ExplodeSpecialCookie(1, iIdx, iY, iX, 0, 0, 1.14f, 0.03f, 0);
                this.ExplodeSpecialCookie(1, iIdx, iY, iX + 1, 0, 0, 1.14f, 0.03f, 0);
                this.ExplodeSpecialCookie(1, iIdx, iY, iX - 1, 0, 0, 1.14f, 0.03f, 0);
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(28, 0.47f, false);
                this.ExplodeSpecialCookie(-1, iIdx, iY, iX, iTarX, iTarY, 0f, 0f);
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX, 1.8f));
                base.StartCoroutine(this.BM_CoiSpawnStop(iY + 1, iX, 1.8f));
                base.StartCoroutine(this.BM_CoiSpawnStop(iY - 1, iX, 1.8f));
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX + 1, 1.8f));
                base.StartCoroutine(this.BM_CoiSpawnStop(iY, iX - 1, 1.8f));
                break;
            // Colour sweep that turns cookies special, timed the same way as case 4;
            // BM_CoRainbowChangeCookie then runs at the same delay as the pair's explosion.
            case 7:
            case 9:
                this.m_iRainbowCenterIndex++;
                if (this.m_iRainbowCenterIndex >= BM_Max_Rainbow_Center) {
                    this.m_iRainbowCenterIndex = 0;
                }
                this.ExplodeSpecialCookie(5, iIdx, iY, iX, iTarX, iTarY, 0.5f, 0.1f, this.m_iRainbowCenterIndex);
                iShowtimeExplodeCnt = this.lShowtimeExplode[iIdx].iShowtimeExplodeCnt;
                fExplodeDelay = 0.5f + iShowtimeExplodeCnt * 0.1f + fRainBowStartWaitTime + 1f;
                if (iTarY == -1 && iTarX == -1) {
                    iPosX = iX * TILE_SIZE;
                    iPosY = -iY * TILE_SIZE;
                }
                else {
                    iPosX = (int)((iX + (iTarX - iX) / 2f) * TILE_SIZE);
                    iPosY = (int)(-(iY + (iTarY - iY) / 2f) * TILE_SIZE);
                }
                base.StartCoroutine(BM_CoStartInGameEf(12, null, -1, -1, iPosX, iPosY, 0.3f, fExplodeDelay, this.m_iRainbowCenterIndex));
                this.ExplodeSpecialCookie(-1, iIdx, iY, iX, iTarX, iTarY, fExplodeDelay, 0f, 0);
                base.StartCoroutine(this.BM_CoRainbowChangeCookie(iIdx, fExplodeDelay));
                break;
            // Both the origin and the partner (when set) are passed to DieCookie, and then a
            // 7-by-7 area goes off at 0.01 seconds.
            case 8:
                base.StartCoroutine(BM_CoStartInGameEf(17, this.m_acCookie[iY, iX], -1, -1, 0, 0, 0.01f, 0f));
                if (this.m_acCookie[iY, iX] != null) {
                    DieCookie(3, m_acCookie[iY, iX]);
                }
                if (iTarY > -1 && iTarX > -1 && this.m_acCookie[iTarY, iTarX] != null) {
                    DieCookie(3, m_acCookie[iTarY, iTarX]);
                }
                ExplodeSpecialCookie(2, iIdx, iY, iX, 7, 7, 0.01f, 0f);
                break;
            // The pair explodes at once, then the ring spreads from 0.2 seconds with a 0.05 step;
            // bSpawnStop, set by the ring, is cleared after 1.2 seconds.
            case 10:
                this.ExplodeSpecialCookie(-1, iIdx, iY, iX, iTarX, iTarY, 0f, 0f);
                this.ExplodeSpecialCookie(6, iIdx, iY, iX, iTarX, iTarY, 0.2f, 0.05f);
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(23, 0.2f, false);
                this.BM_Invoke_SpawnStop(1.2f);
                break;
        }
        // Re-reads the entry as ExplodeSpecialCookie left it, including its counts, before
        // flagging bExplodeStart.
        sShowtime = this.lShowtimeExplode[iIdx];
        sShowtime.bExplodeStart = true;
        this.lShowtimeExplode[iIdx] = sShowtime;
        BM_DeleteShowList(sShowtime.iShowtimeIndex);
    }

    /// <summary>
    /// Unity's Invoke calls BM_SpawnStop by name after fTime seconds, so renaming that method
    /// breaks this call without a compile error.
    /// </summary>
    public void BM_Invoke_SpawnStop(float fTime) {
        base.Invoke("BM_SpawnStop", fTime);
    }

    private void BM_SpawnStop() {
        this.bSpawnStop = false;
    }
}
