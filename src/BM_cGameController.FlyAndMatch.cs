/*
 * Drives the visual side of a match on the cookie grid. It moves a UI object along a curve to a
 * target and then applies that object's gameplay effect. It removes or gathers the cookies of a
 * match and spawns the special cookie the match earns. It also holds a few helpers: a timed sprite
 * animation, a neighbour-tile lookup and two bonus tables. The parts share the m_acCookie grid,
 * the mission counters (m_iMaxMissionCnt, m_aiCurMissionCnt, m_iUIMissionChkCnt) and
 * m_bShowMission. Process_Matching clears the matched cells first and only then calls
 * BM_CreateMatchNewCookie, so the new cookie lands in a cell that has already been handled.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    //====================================================================================================

    private IEnumerator BM_SpriteAniSrc(int iKind, int iValue, int iDrawX, int iDrawY, float fWaitTime)
    {
        if (fWaitTime > 0)
            yield return new WaitForSeconds(fWaitTime);

        // goObj stays null unless a case creates it, which lets the final null check skip Destroy
        // for kinds that spawn nothing.
        GameObject goObj = null;
        var iAniCnt = 0;

        var iFrmCnt = 0;

        switch (iKind)
        {
            // Kind 0 makes a copy of m_goBlocks under trEtc on the tile layer and starts it on
            // sprite 288 of m_asprBlocks.
            case 0:
                {
                    goObj = GameObject.Instantiate<GameObject>(m_goBlocks);
                    goObj.transform.parent = trEtc;
                    goObj.layer = (int)BM_eLayer.TILE;
                    goObj.GetComponent<SpriteRenderer>().sortingOrder = 0;
                    goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[288];

                    m_v3SetValue.Set(iDrawX, iDrawY, 1f);
                    goObj.transform.localPosition = m_v3SetValue;

                    // The object is first placed at (iDrawX, iDrawY) and then raised 30 local
                    // units, so the animation shows slightly above the given point.
                    var v3Temp = goObj.transform.localPosition;
                    m_v3SetValue.Set(v3Temp.x, v3Temp.y + 30, v3Temp.z);
                    goObj.transform.localPosition = m_v3SetValue;

                    m_v3SetValue.Set(2.0f, 2.0f, 1.0f);
                    goObj.transform.localScale = m_v3SetValue;

                    // Starting at -1 makes the first increment show frame 288 + 0. Frames 288 to
                    // 294 (seven sprites) are shown 0.1 s each, so the animation lasts about 0.7
                    // s. The loop breaks when the counter reaches 7.
                    iAniCnt = -1;
                    while (true)
                    {
                        iFrmCnt++;
                        // The frame counter wraps to 0 past 199999999 so it can never overflow
                        // int.
                        if (iFrmCnt > 199999999)
                            iFrmCnt = 0;

                        iAniCnt++;
                        if (iAniCnt > 6)
                            break;

                        goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[288 + iAniCnt];
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                break;
        }

        if (goObj != null)
            Destroy(goObj);

        yield break;
    }
    /// <summary>
    /// Returns the i3K_1 value of the tile next to (X = nSelIdx2, Y = nSelIdx1), or 0 when that
    /// value is not positive, so negative values also come back as 0. dir 1 looks at X + 1, dir 2
    /// at X - 1, dir 3 at Y - 1 and dir 4 at Y + 1. Any other dir leaves both offsets at 0 and
    /// reads tile [0, 0].
    /// </summary>
    int BM_CheckPipeMilk(int nSelIdx2, int nSelIdx1, int dir)
    {
        int nRealCheckY = 0;
        int nRealCheckX = 0;

        switch (dir)
        {
            case 1:
                nRealCheckY = nSelIdx1;
                nRealCheckX = nSelIdx2 + 1;
                break;
            case 2:
                nRealCheckY = nSelIdx1;
                nRealCheckX = nSelIdx2 - 1;
                break;
            case 3:
                nRealCheckY = nSelIdx1 - 1;
                nRealCheckX = nSelIdx2;
                break;
            case 4:
                nRealCheckY = nSelIdx1 + 1;
                nRealCheckX = nSelIdx2;
                break;
        }

        // m_asTile is indexed [X, Y], the reverse of m_acCookie's [Y, X]. The neighbour must lie
        // inside the array, because no bounds check is made and an outside index throws.
        if (m_asTile[nRealCheckX, nRealCheckY].i3K_1 > 0)
            return m_asTile[nRealCheckX, nRealCheckY].i3K_1;

        return 0;
    }
    /// <summary>
    /// Flies goFly from its current local position to (fTarX, fTarY) along a curve sampled into 101
    /// points. Scale changes per frame according to iFlyStyle. On arrival it applies the gameplay
    /// result for iType and schedules goFly's destruction. Only styles 0 to 4 set a nonzero speed,
    /// and the loop needs a nonzero speed to advance.
    /// </summary>
    public IEnumerator BM_CoFlyUIObject(GameObject goFly, int iType, int iValue, int iFlyStyle, int iSize, float fMinScale, float fTarX, float fTarY, float fWaitTime = 0f)
    {
        var iBezierMaxPoint = 100; // 100 포인트 수 => 30 * (x/100) = 총 걸리는거리
        var iFlySpeed = 0;         // 1.0f 기준 계산 값

        // One more slot than iBezierMaxPoint so that t runs from 0 to 1 inclusive.
        Vector2[] av2Bezier = new Vector2[(iBezierMaxPoint + 1)];
        TweenPosition cTpos = null;
        var fMidX = 0f;
        var fMidY = 0f;

        // fTempGap only feeds the style 1 scale curve. It is the index at which that curve returns
        // to its starting size.
        var fTempGap = 88f;

        var bFlag = true;
        var bSpeedUp = true;

        var fTime = 0f;

        // m_bShowMission stays true while the object flies. The type 4 check uses a raw number
        // rather than an enum member. The flag is cleared again in the cleanup switch at the end,
        // except for the end-of-game mission-score type.
        if (iType != 4)
            m_bShowMission = true;

        if (fWaitTime > 0)
            yield return new WaitForSeconds(fWaitTime);

        // Bomb and new-skill-object flights start silently; every other type plays the skill sound
        // once, after the wait.
        if (iType != (int)BM_eIngameScoreEf.BOMB && iType != (int)BM_eIngameScoreEf.NEW_SKILL_OBJECT)
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.SKILL_AD3, 0, false);

        // Info Setting
        var fSelX = goFly.transform.localPosition.x;
        var fSelY = goFly.transform.localPosition.y;

        var v3Scale = new Vector3(1.0f, 1.0f, 1.0f);

        var v2Start = new Vector2(fSelX, fSelY);

        var fGap = 0f;

        // 스타일 별 피벗 조정 및 초기 세팅
        switch (iFlyStyle)
        {
            // Style 0: speed 2 or 3 (the int Random.Range excludes 4). The control point is up to
            // 200 units to either side and 100 to 200 units below the start, so the path dips
            // before rising to the target.
            case 0:
                {
                    iFlySpeed = UnityEngine.Random.Range(2, 4);

                    fGap = UnityEngine.Random.Range(-200f, 200f);
                    fMidX = fSelX + fGap;
                    fGap = UnityEngine.Random.Range(-200f, -100f);
                    fMidY = fSelY + fGap;
                }
                break;

            // Style 1: the control point is the straight-line midpoint, so the path is straight.
            // For a sized object the style 1 scale peak shifts with size: iSize 4 gives fTempGap =
            // 88 - 8 = 80.
            case 1:
                {
                    switch (iType)
                    {
                        case (int)BM_eIngameScoreEf.IN_GAME_END_PLUS_MINUS_MISSION_SCORE:
                            iFlySpeed = 5;
                            break;

                        default:
                            iFlySpeed = 3;
                            break;
                    }

                    fMidX = fSelX + ((fTarX - fSelX) * 0.5f);
                    fMidY = fSelY + ((fTarY - fSelY) * 0.5f);

                    if (iSize > -1)
                        fTempGap -= (iSize * 2);
                }
                break;

            // Style 2: fastest flight on a straight path, with scale held at 1 by the later style
            // switch.
            case 2:
                {
                    iFlySpeed = 8;

                    fMidX = fSelX + ((fTarX - fSelX) * 0.5f);
                    fMidY = fSelY + ((fTarY - fSelY) * 0.5f);

                    fTempGap = 88f;
                }
                break;

            // Style 3: the control point sits 100 units above the start, so the object first arcs
            // upward. Skill, lava and heavy-bomb flights use speed 5.
            case 3:
                {
                    iFlySpeed = 3;

                    if (iType == (int)BM_eIngameScoreEf.SKILLEFFECT || iType == (int)BM_eIngameScoreEf.BLAWLINGLAVA || iType == (int)BM_eIngameScoreEf.HEAVY_BOMB)
                        iFlySpeed = 5;

                    fMidX = fSelX;
                    fMidY = fSelY + 100;
                }
                break;

            // Style 4: the slowest start, with a narrow sideways spread (±50) and a deep dip of
            // 150 to 250 units below the start.
            case 4:
                {
                    iFlySpeed = 2;

                    fGap = UnityEngine.Random.Range(-50f, 50f);
                    fMidX = fSelX + fGap;
                    fGap = UnityEngine.Random.Range(-250f, -150f);
                    fMidY = fSelY + fGap;
                }
                break;
        }

        Vector2 v2Mid = new Vector2(fMidX, fMidY);
        Vector2 v2End = new Vector2(fTarX, fTarY);

        var fTempTime = 0f;
        // The whole path is sampled once up front; the loop below only indexes this table.
        for (int i = 0; i <= iBezierMaxPoint; ++i)
        {
            fTempTime = ((float)i / (float)iBezierMaxPoint);
            av2Bezier[i] = Bezier3(v2Start, v2Mid, v2End, fTempTime);
        }

        var iFrmCnt = 0;

        var v3Base = new Vector3(fMinScale, fMinScale, 1.0f);

        var iFlyCurSpeed = 0;
        // Each frame places the object at sample iFlyCurSpeed, applies the per-type sprite or
        // offset, then the per-style scale. Finally it recomputes the index from elapsed time.
        while (bFlag)
        {
            Vector3 v3Calc;

            v3Calc.x = av2Bezier[iFlyCurSpeed].x;
            v3Calc.y = av2Bezier[iFlyCurSpeed].y;
            v3Calc.z = 0f;

            switch (iType)
            {
                // For the end-of-game mission score, the curve is rebuilt only while cTpos is
                // mid-tween. The drawn position is lifted 10 units above the curve.
                case (int)BM_eIngameScoreEf.IN_GAME_END_PLUS_MINUS_MISSION_SCORE:
                    {
                        // 움직이는 Tween 이미 중지 되었으면 변경 안함
                        if (cTpos != null && cTpos.tweenFactor > 0 && cTpos.tweenFactor < 1)
                        {
                            v2Mid = new Vector2(fMidX, fMidY);
                            v2End = new Vector2(fTarX, fTarY);
                            for (int i = 0; i <= iBezierMaxPoint; ++i)
                            {
                                fTempTime = ((float)i / (float)iBezierMaxPoint);
                                av2Bezier[i] = Bezier3(v2Start, v2Mid, v2End, fTempTime);
                            }
                        }

                        v3Calc.x = av2Bezier[iFlyCurSpeed].x;
                        v3Calc.y = av2Bezier[iFlyCurSpeed].y + 10;
                        v3Calc.z = 0f;
                    }
                    break;

                // Bubble flights animate through four sprites on a 6-frame cycle. Remainders 1 and
                // 4 keep the previous sprite. Sprite 269 therefore shows for frames 0 and 1, 270
                // for frame 2, 271 for frames 3 and 4, and 272 for frame 5.
                case (int)BM_eIngameScoreEf.BUBBLE:
                    {
                        iFrmCnt++;
                        if (iFrmCnt > 199999999)
                            iFrmCnt = 0;

                        switch (iFrmCnt % 6)
                        {
                            case 0:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[269];
                                break;

                            case 2:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[270];
                                break;

                            case 3:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[271];
                                break;

                            case 5:
                                goFly.GetComponent<UI2DSprite>().sprite2D = m_asprBlocks[272];
                                break;
                        }
                    }
                    break;

                default:
                    {
                    }
                    break;
            }

            goFly.transform.localPosition = v3Calc;

            switch (iFlyStyle)
            {
                // Styles 0 and 3 stop the speed-up phase once the index passes 40 (0.4 × 100).
                // Only style 0 also gains 2 speed at that point. From then on a sized object
                // shrinks by (iSize + 3) × 0.005 per axis each frame; iSize 2 loses 0.025 per
                // frame. Only x is compared with fMinScale, and once below it both axes snap to
                // v3Base.
                case 0: // 작게
                case 3:
                    {
                        if (bSpeedUp)
                        {
                            if (iFlyCurSpeed > (iBezierMaxPoint * 0.4f))    // 0.4 비율로 모두 같음
                            {
                                bSpeedUp = false;

                                if (iFlyStyle == 0)
                                    iFlySpeed += 2;
                            }
                        }

                        if (!bSpeedUp)
                        {
                            if (iSize > -1)
                            {
                                v3Scale = goFly.transform.localScale;

                                v3Scale.x = v3Scale.x - ((iSize + 3) * 0.005f);
                                v3Scale.y = v3Scale.y - ((iSize + 3) * 0.005f);

                                if (v3Scale.x < fMinScale)
                                    v3Scale = v3Base;

                                goFly.transform.localScale = v3Scale;
                            }
                        }
                    }
                    break;

                case 1:
                    {
                        // The scale follows s - s × (n² - fTempGap × n) × 0.0004, with s = iSize ×
                        // fMinScale and n the sample index. For iSize 4 and fMinScale 0.5: s = 2
                        // and fTempGap = 80. At n = 40 the scale is 2 + 1.28 = 3.28, at n = 80 it
                        // is back to 2, and at n = 100 it is 0.4. With iSize -1 the x scale stays
                        // at 1.
                        if (iSize > -1)
                            v3Scale.x = ((iSize * fMinScale) - ((((iSize * fMinScale) * ((iFlyCurSpeed * iFlyCurSpeed) - (fTempGap * iFlyCurSpeed))) * 0.0004f)));

                        v3Scale.y = v3Scale.x;

                        goFly.transform.localScale = v3Scale;
                    }
                    break;

                // v3Scale is never changed for this style, so the object is held at (1, 1, 1).
                case 2: //크기변화 없이
                    {
                        v3Scale.y = v3Scale.x;
                        goFly.transform.localScale = v3Scale;
                    }
                    break;

                case 4:
                    {
                        // Style 4 speeds up by 1 after sample 40. It then lerps the uniform scale
                        // from 1.0 down to 0.5 over samples 40 to 100; at n = 70 that gives 0.75.
                        var fSlowPoint = iBezierMaxPoint * 0.4f;
                        if (bSpeedUp)
                        {
                            if (iFlyCurSpeed > fSlowPoint)
                            {
                                bSpeedUp = false;
                                ++iFlySpeed;
                            }
                        }

                        if (!bSpeedUp)
                        {
                            var fScale = Mathf.Lerp(1.0f, 0.5f, (iFlyCurSpeed - fSlowPoint) / (iBezierMaxPoint - fSlowPoint));
                            v3Scale.x = fScale;
                            v3Scale.y = fScale;
                            v3Scale.z = fScale;

                            goFly.transform.localScale = v3Scale;
                        }
                    }
                    break;
            }

            fTime += Time.deltaTime;

            // The index comes from total elapsed time, not a per-frame step, so flight time does
            // not depend on frame rate. At speed 3 it advances 90 samples per second and passes
            // 100 after about 1.12 s.
            iFlyCurSpeed = (int)((float)iFlySpeed * 30.0f * fTime);

            // Leaving the loop as soon as the index exceeds 100 keeps every table read within the
            // 101 entries. The final position is snapped exactly onto the target.
            if (iFlyCurSpeed > iBezierMaxPoint) // 다 가면 보정 및 빠져나감
            {
                v3Calc.x = fTarX;
                v3Calc.y = fTarY;
                v3Calc.z = 0f;

                goFly.transform.localPosition = v3Calc;
                bFlag = false;
            }

            yield return null;
        }

        // After arrival, iType decides the gameplay result. Several types pack a grid cell into
        // iValue as Y × 100 + X.
        int iIdxX = 0, iIdxY = 0;
        switch (iType)
        {
            // Score flights play effect 70 at the target. For these four mission kinds they also
            // take one from the mission total and from counter iValue, but only when both are
            // still positive. Unsized flights (iSize -1) do nothing here.
            case (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE:
            case (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE_BIG:
                {
                    if (iSize > -1)
                    {
                        StartCoroutine(BM_CoStartInGameEf(70, null, -1, -1, (int)fTarX, (int)fTarY, 0f, 0f, 0, 0f));

                        switch (m_iMissionKind)
                        {
                            case (int)BM_eStageMissionKind.ROTATION_FRUIT:
                            case (int)BM_eStageMissionKind.FALINGTREE:
                            case (int)BM_eStageMissionKind.BAMBOO_TREE:
                            case (int)BM_eStageMissionKind.GOLD_TIME:
                                {
                                    if (m_iMaxMissionCnt > 0)
                                    {
                                        if (m_aiCurMissionCnt[iValue] > 0)
                                        {
                                            m_iMaxMissionCnt--;

                                            MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(iValue, --m_aiCurMissionCnt[iValue]);

                                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MISSION_FINISH_MINI_UP, 0f, false);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
                break;

            // Like the score case but without the size or mission-kind filter, so any positive
            // counter iValue is reduced.
            case (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE_BIG_DECREASE:
                {
                    StartCoroutine(BM_CoStartInGameEf(70, null, -1, -1, (int)fTarX, (int)fTarY, 0f, 0f, 0, 0f));

                    if (m_iMaxMissionCnt > 0)
                    {
                        if (m_aiCurMissionCnt[iValue] > 0)
                        {
                            m_iMaxMissionCnt--;

                            MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(iValue, --m_aiCurMissionCnt[iValue]);
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MISSION_FINISH_MINI_UP, 0f, false);
                        }
                    }
                }
                break;

            // Clears the current mission slot's count and plays effect 70 at that slot's stored
            // position. m_iUIMissionChkCnt must be read before it is advanced, so the next gauge
            // flight targets the next slot.
            case (int)BM_eIngameScoreEf.NEW_MISSION_GAGE:
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MISSION_FINISH_MINI_UP, 0f, false);
                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(m_iUIMissionChkCnt, 0);

                    StartCoroutine(BM_CoStartInGameEf(70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].y, 0f, 0f, 0, 0f));
                    m_iUIMissionChkCnt++;

                    BM_SetPlayScore(SCORE_MISSION);
                }
                break;

            case (int)BM_eIngameScoreEf.IN_GAME_END_PLUS_MINUS_MISSION_SCORE:
                {
                    // Do nothing
                }
                break;

            // iValue / 100 % 100 is the row and iValue % 100 the column; 1207 gives row 12, column
            // 7. A lava-burst tile is created there, then volcano ash activation is checked at the
            // same cell.
            case (int)BM_eIngameScoreEf.BOMB:
                {
                    BM_CreateTileBlock((int)BM_eBlockTileKind.LAVA_BURST, iValue / 100 % 100, iValue % 100, (int)eSpawnRatio.SPC_ASH, true);
                    BM_CheckVolcanoChocoAshActive(iValue / 100 % 100, iValue % 100, 1);
                }
                break;

            // Counts only under the bubble-gum mission and while the total is positive. The
            // per-map counter and the total both drop by one, and the remaining total is shown in
            // slot 0.
            case (int)BM_eIngameScoreEf.BUBBLE:
                {
                    switch (m_iMissionKind)
                    {
                        case (int)BM_eStageMissionKind.BUBBLE_GUM:
                            {
                                if (m_iMaxMissionCnt > 0)
                                {
                                    m_aiCurMissionCnt[m_iIngameMapNum]--;
                                    MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(0, --m_iMaxMissionCnt);

                                    StartCoroutine(BM_CoStartInGameEf(70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].y, 0f, 0f, 0, 0f));
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MISSION_FINISH_MINI_UP, 0f, false);
                                }
                            }
                            break;
                    }
                }
                break;

            // Unlike the bubble case there is no positive-total check, so the counters can go
            // below zero.
            case (int)BM_eIngameScoreEf.CANDY:
                {
                    switch (m_iMissionKind)
                    {
                        case (int)BM_eStageMissionKind.CANDY:
                            {
                                m_aiCurMissionCnt[m_iIngameMapNum]--;

                                MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetCountNum(m_iUIMissionChkCnt, --m_iMaxMissionCnt);

                                StartCoroutine(BM_CoStartInGameEf(70, null, -1, -1, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].x, (int)MonoSingleton<BM_cUI_Ingame>.Instance.arrv3MissionSlot[m_iUIMissionChkCnt].y, 0f, 0f, 0, 0f));
                                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MISSION_FINISH_MINI_UP, 0f, false);
                            }
                            break;
                    }
                }
                break;

            // iValue packs slot image × 10000 + row × 100 + column; 3040507 gives slot image 304,
            // row 5, column 7. Slot images 302 to 305 map to directions 3, 4, 1 and 2, and 306
            // makes a rainbow. Any other value keeps direction 1. Nothing happens if the cell is
            // empty.
            case (int)BM_eIngameScoreEf.SKILLEFFECT:
                {
                    var iSlotImgNum = iValue / 10000 % 1000;
                    var iDirectionValue = 1;
                    iIdxX = iValue % 100;
                    iIdxY = iValue / 100 % 100;
                    if (m_acCookie[iIdxY, iIdxX] != null)
                    {
                        switch (iSlotImgNum)
                        {
                            case 302:
                                iDirectionValue = 3;
                                break;

                            case 303:
                                iDirectionValue = 4;
                                break;

                            case 304:
                                iDirectionValue = 1;
                                break;

                            case 305:
                                iDirectionValue = 2;
                                break;

                            case 306:
                                iDirectionValue = -1;
                                break;
                        }

                        if (iDirectionValue == -1)
                            m_acCookie[iIdxY, iIdxX].eChangeCookie = (BM_eCookieKind.eRAINBOW);
                        else
                        {
                            var eCookieColor = GetCookieColor(m_acCookie[iIdxY, iIdxX].eMyKind);
                            // Same kind formula as BM_CreateMatchNewCookie: colour + 1 + direction
                            // × m_iCookieColorCnt.
                            m_acCookie[iIdxY, iIdxX].eChangeCookie = (BM_eCookieKind)((int)eCookieColor + 1 + iDirectionValue * m_iCookieColorCnt);
                        }

                        StartCoroutine(BM_CoStartInGameEf(10, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0f, 0f, 0, 0f));

                        // The kind is set first so that ChangeCookie applies it, and the cookie is
                        // then removed with the normal delete state.
                        ChangeCookie(m_acCookie[iIdxY, iIdxX], -1);
                        DieCookie((int)BM_eCookieState.DEL_NORMAL, m_acCookie[iIdxY, iIdxX], 1, 0);
                    }
                }
                break;

            case (int)BM_eIngameScoreEf.BLAWLINGLAVA:
                {
                    iIdxX = iValue % 100;
                    iIdxY = iValue / 100 % 100;

                    // A HURDLE_1 block on the cell takes the hit first. The blawling lava is
                    // removed only when no hurdle was removed.
                    if (false == BM_RemoveTileBlock((int)BM_eBlockTileKind.HURDLE_1, iIdxY, iIdxX, 0))
                    {
                        BM_RemoveTileBlock((int)BM_eBlockTileKind.BLAWLING_LAVA, iIdxY, iIdxX, iType);
                    }
                }
                break;

            case (int)BM_eIngameScoreEf.HEAVY_BOMB:
                {
                    iIdxX = iValue % 100;
                    iIdxY = iValue / 100 % 100;

                    // Same order as above, but a lava burst on the cell is removed in preference
                    // to blawling lava.
                    if (false == BM_RemoveTileBlock((int)BM_eBlockTileKind.LAVA_BURST, iIdxY, iIdxX, 0))
                    {
                        BM_RemoveTileBlock((int)BM_eBlockTileKind.BLAWLING_LAVA, iIdxY, iIdxX, iType);
                    }
                }
                break;
        }

        // End-of-game score objects are left in place and m_bShowMission stays set. Bombs linger 1
        // s before destruction, everything else 0.1 s.
        switch (iType)
        {
            case (int)BM_eIngameScoreEf.IN_GAME_END_PLUS_MINUS_MISSION_SCORE:
                {
                    // Do nothing
                }
                break;

            case (int)BM_eIngameScoreEf.BOMB:
                {
                    m_bShowMission = false;
                    Destroy(goFly, 1.0f);
                }
                break;

            default:
                {
                    m_bShowMission = false;
                    Destroy(goFly, 0.1f);
                }
                break;
        }

        yield break;
    }

    /// <summary>
    /// Stores the chain count and match bonus on the cookie so that its later removal can score
    /// with them.
    /// </summary>
    public void BM_SetGameScoreValue(BM_cCookie cSelCookie, int iAutoMatchingCnt, int iScoreBonus)
    {
        cSelCookie.iScoreAutoMatchingCnt = iAutoMatchingCnt;
        cSelCookie.iScoreBouns = iScoreBonus;
    }

    /// <summary>
    /// Maps a match type to its bonus: 1 for a basic rainbow or four-add match, 2 for a row or
    /// column four, 3 for an L-shaped bomb or five-in-a-row rainbow, and 0 for any other type.
    /// </summary>
    private int BM_GetBonusScore_FromMatchingType(int iMatchingType)
    {
        var iRetValue = 0;

        switch (iMatchingType)
        {
            case (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW:
                iRetValue = 1;
                break;

            case (int)BM_eMatchingType.FOUR_ADD_MATCHIME:
                iRetValue = 1;
                break;

            case (int)BM_eMatchingType.FOUR_ROW_MATCHIME:
                iRetValue = 2;
                break;

            case (int)BM_eMatchingType.FOUR_COL_MATCHIME:
                iRetValue = 2;
                break;

            case (int)BM_eMatchingType.L_FOUR_MATCHIME_BOMB:
                iRetValue = 3;
                break;

            case (int)BM_eMatchingType.FIVE_MATCHIME_RAINBOW:
                iRetValue = 3;
                break;

            default:
                iRetValue = 0;
                break;
        }

        return iRetValue;
    }

    /// <summary>
    /// Resolves one match centred on (iIdxY, iIdxX). abCkMatchingBase is a 5 × 5 mask whose cell
    /// [2, 2] is the centre. Matched cookies are removed or slid toward the centre, and then the
    /// special cookie the match earns is created.
    /// </summary>
    public void Process_Matching(int iIdxY, int iIdxX, int iMatchingType, bool[,] abCkMatchingBase)
    {
        BM_cCookie cTemp = null;
        var eCookiekind = (BM_eCookieKind)0;
        var eCookieColor = (BM_eCookieColor)0;

        // Every call raises the chain counter. The game-end counter only advances once it has been
        // switched on (value 0 or more).
        m_iAutoMatchingCnt++;
        if (m_iGameEndAutoMatchingCnt > -1)
            ++m_iGameEndAutoMatchingCnt;

        var iScoreBonus = BM_GetBonusScore_FromMatchingType(iMatchingType);

        // The colour is read before the centre cookie is removed, because the new special cookie
        // is built from it at the end.
        eCookiekind = m_acCookie[iIdxY, iIdxX].eMyKind;
        eCookieColor = GetCookieColor(eCookiekind);

        bool bCheckDieCookieSpecialMatching, bPlayingSpecialMatching, bCreateRainbow;
        float fMoveX, fMoveY;
        int iRealCheckPosX, iRealCheckPosY;
        // 4줄 매칭 & 특수쿠키 매칭
        var nNewIdxY = iIdxY;
        var nNewIdxX = iIdxX;
        bPlayingSpecialMatching = false;

        // A basic rainbow match skips the special check on the centre cookie. Otherwise a special
        // centre moves the new cookie to a slid cookie's cell.
        if (iMatchingType != (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW)
        {
            if (CheckDieCookieSpecialMatching(m_acCookie[iIdxY, iIdxX], false))
                bPlayingSpecialMatching = true;
        }

        bCreateRainbow = false;

        int i, j;
        for (i = 0; i < 5; ++i)
        {
            for (j = 0; j < 5; ++j)
            {
                if (abCkMatchingBase[i, j] == true)
                {
                    // Mask cell [i, j] maps to grid row iIdxY + i - 2 and column iIdxX + j - 2;
                    // [2, 4] is two cells right of the centre. Every set mask cell must map inside
                    // the grid.
                    iRealCheckPosX = iIdxX + (j - 2);
                    iRealCheckPosY = iIdxY + (i - 2);

                    /*--------------------------------------------*/
                    // Skill process
                    /*--------------------------------------------*/
                    cTemp = m_acCookie[iRealCheckPosY, iRealCheckPosX];
                    if (cTemp != null)
                    {
                        bCheckDieCookieSpecialMatching = CheckDieCookieSpecialMatching(cTemp, true);

                        switch (iMatchingType)
                        {
                            // General matching
                            default:
                                {
                                    // Center cookie
                                    if (i == 2 && j == 2)
                                    {
                                        // The centre cookie dies with the special delete state
                                        // when it has special behaviour, and with the normal state
                                        // otherwise.
                                        BM_SetGameScoreValue(cTemp, m_iAutoMatchingCnt, iScoreBonus);
                                        if (bCheckDieCookieSpecialMatching && !bCreateRainbow)
                                            DieCookie((int)BM_eCookieState.DEL_SPCEIAL, cTemp, 0, 0);
                                        else
                                            DieCookie((int)BM_eCookieState.DEL_NORMAL, cTemp, 0, 0);
                                    }
                                    else
                                    {
                                        // Not Special Cookie
                                        if (!bCheckDieCookieSpecialMatching)
                                        {
                                            // Check Move Condition
                                            if (BM_IsMovingCookieTile(iRealCheckPosY, iRealCheckPosX))
                                            {
                                                // Non-special neighbours slide into the centre cell.
                                                // Grid rows grow downward while local y grows
                                                // upward, hence the negated y. Special cookies in
                                                // the mask are left alone here.
                                                fMoveX = iIdxX * TILE_SIZE;
                                                fMoveY = (iIdxY * TILE_SIZE) * -1;

                                                BM_SetGameScoreValue(cTemp, m_iAutoMatchingCnt, iScoreBonus);
                                                StartCoroutine(cTemp.BM_ShowtimeMoveCookie((int)BM_eCookieMoveMentType.SHOWTIME, iRealCheckPosY, iRealCheckPosX, fMoveX, fMoveY));

                                                // With a special centre, the new cookie's cell
                                                // follows the slid cookies. The mask is scanned row
                                                // by row, so the last moved cookie in that order
                                                // wins.
                                                if (bPlayingSpecialMatching)
                                                {
                                                    nNewIdxY = iRealCheckPosY;
                                                    nNewIdxX = iRealCheckPosX;
                                                }
                                            }
                                            else
                                                BM_RemoveTileBlock((int)BM_eBlockTileKind.HURDLE_CHOCO, iRealCheckPosY, iRealCheckPosX, 0);
                                        }
                                    }
                                }
                                break;

                            // Rainbow
                            case (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW:
                                {
                                    // A rainbow match removes every non-special cookie in the
                                    // mask, the centre included, and none of them slide.
                                    if (!bCheckDieCookieSpecialMatching)
                                    {
                                        BM_SetGameScoreValue(cTemp, m_iAutoMatchingCnt, iScoreBonus);
                                        DieCookie((int)BM_eCookieState.DEL_NORMAL, cTemp, 1, 0);
                                    }
                                }
                                break;
                        }
                    }
                    /*--------------------------------------------*/
                }
            }
        }

        if (iMatchingType == (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW)
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MATCH4_BOMB_SWAP, 0, false);

        // 4줄 매칭 & 특수쿠키 매칭
        if (bCreateRainbow)
        {
            nNewIdxY = iIdxY;
            nNewIdxX = iIdxX;
            iMatchingType = (int)BM_eMatchingType.FIVE_MATCHIME_RAINBOW;
        }

        // The centre colour captured earlier decides the colour of the new special cookie.
        BM_CreateMatchNewCookie(nNewIdxY, nNewIdxX, iMatchingType, eCookieColor);
    }

    /// <summary>
    /// Builds the special cookie a match earns. Row, column and L matches pick directions 1, 2 and
    /// 4 and a five-match makes a rainbow; each plays its own sound. Any other match type gives
    /// direction 0, a plain cookie of the matched colour. A basic rainbow match creates nothing.
    /// </summary>
    public void BM_CreateMatchNewCookie(int iIdxY, int iIdxX, int iMatchingType, BM_eCookieColor eCookieColor)
    {
        BM_eCookieKind eCookiekind;
        int iDirectionValue;
        switch (iMatchingType)
        {
            case (int)BM_eMatchingType.FOUR_ROW_MATCHIME:
                iDirectionValue = 1;
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MATCH4_BOMB_COMPLETE, 0, false);
                break;

            case (int)BM_eMatchingType.FOUR_COL_MATCHIME:
                iDirectionValue = 2;
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.MATCH4_BOMB_COMPLETE, 0, false);
                break;

            case (int)BM_eMatchingType.L_FOUR_MATCHIME_BOMB:
                iDirectionValue = 4;
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.LOVE_LINE_MATCH, 0, false);
                break;

            case (int)BM_eMatchingType.FIVE_MATCHIME_RAINBOW:
                iDirectionValue = -1;
                MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eIngameSoundEf.DIAMOND_MATCH, 0, false);
                break;

            case (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW:
                return;

            default:    // default는 FOUR_ADD_MATCHIME 사용안함
                iDirectionValue = 0;
                break;
        }

        if (iDirectionValue == -1)
            eCookiekind = BM_eCookieKind.eRAINBOW;
        else
            eCookiekind = (BM_eCookieKind)((int)eCookieColor + 1 + iDirectionValue * m_iCookieColorCnt);

        // 새로운 쿠키 생성
        BM_CreateCookie(iIdxY, iIdxX, eCookiekind);

        // BM_CreateCookie must have filled this cell, since the pulse tween and showtime call read
        // it straight away. The cookie pulses from 1.0 to 1.5 over SKILL_EF_BG_BLACK_TIME.
        m_acCookie[iIdxY, iIdxX].cTweenScale.BM_AddScalePingpong(m_acCookie[iIdxY, iIdxX].cScale, m_acCookie[iIdxY, iIdxX].gameObject, 1.0f, 1.0f, 1.5f, 1.5f, SKILL_EF_BG_BLACK_TIME, false);

        m_acCookie[iIdxY, iIdxX].Invoke_ShowtimeMatching();

        // The special-cookie effect plays only for real specials, not for the direction-0 plain
        // cookie.
        if (iDirectionValue != 0)
            StartCoroutine(BM_CoStartInGameEf(10, m_acCookie[iIdxY, iIdxX], -1, -1, 0, 0, 0f, 0f, 0, 0f));
    }

    /// <summary>
    /// Bonus for a combo effect kind: 2 for horizontal, vertical and right stripes, 3 for the left
    /// stripe and for wrapping, bomb and rainbow kinds, and 0 for any kind not listed.
    /// </summary>
    private int BM_GetScoreBonusSCookieType(int iType)
    {
        var iRetValue = 0;

        switch (iType)
        {
            case (int)BM_eComboFxKind.STRIPE_H: // 가로
                iRetValue = 2;
                break;

            case (int)BM_eComboFxKind.STRIPE_V: // 세로단
                iRetValue = 2;
                break;

            case (int)BM_eComboFxKind.WRAPPING:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.BOMB:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.STRIPE_RIGHT:
                iRetValue = 2;
                break;

            case (int)BM_eComboFxKind.STRIPE_LEFT:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.RAINBOW:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.BOMB_RIGHT:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.BOMB_LEFT:
                iRetValue = 3;
                break;

            case (int)BM_eComboFxKind.BOMB_RIGHT_UPDATE:
                iRetValue = 3;
                break;
        }

        return iRetValue;
    }
}
