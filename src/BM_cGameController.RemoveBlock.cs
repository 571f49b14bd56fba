/*
 * Applies one hit to the board obstacle on a single tile and reports whether anything on it was
 * hit. iKind picks the tile field to test: i4B_123 holds jelly levels and special blocks drawn on
 * sprite layer 2, and i6B_123 holds choco, oven and motif blocks drawn on layer 3. Most branches
 * lower or clear that value, add score, start sound and effects, and redraw the layer through
 * BM_SetBlockImg. A near hit recurses into the four neighbours, and a choco hit may recurse once
 * into the big-choco case. After any hit, a shared tail frees a finished duck, pulls milk in from
 * adjacent pipes and hides layer 4.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
    /// <summary>
    /// nSelIdx2 is the row (first array index, drawn downward as negative y) and nSelIdx1 is the
    /// column. iDieHow is the cause of the hit and only changes behaviour for DIE_BY_EDGE,
    /// DIE_BY_ORANGE and DIE_BY_RABBITATTACK. Returns true when a branch changed the tile or, for a
    /// near hit, when any neighbour was hit. Callers inside this method pass (row, column) in that
    /// order.
    /// </summary>
    public bool BM_RemoveTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iDieHow)
    {
        // Next layer-3 sprite for the choco and oven branches; null clears the layer.
        Sprite spr;
        bool bRemove = false;
        bool bChange;
        // Sprite index for the tile's new state. Branches that never set it leave it at 0.
        int iSprIdx = 0;
        int g, h;
        // x and y are the tile's local pixel position for effects; most branches derive them as
        // column*TILE_SIZE and -row*TILE_SIZE.
        int iElementIndex = 0, x=0, y=0;
        // Which sprite layer of m_asBlockObj the branch redraws: 1, 2, 3, or 4 in the tail. It
        // starts at 0, and the mug branch below reads it without setting it.
        int iLayer = 0;
        float fPosX, fPosY;
        Vector3 v3FlyToTarget;
        switch (iKind)
        {
            case KIND_BLOCK: // Addition(+) X shape
                // Jelly occupies levels 1 to 3 of i4B_123. Larger values are special blocks, which
                // only the choco fallback further down handles, so this range check keeps a jelly
                // hit from touching them.
                if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 > 0 && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= 3)
                {


                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30);  // sfx_jelly_remove

                    // The mirror check receives the sprite for the level before the decrement
                    // below, so it sees what the tile showed when it was hit.
                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[m_asTile[nSelIdx2, nSelIdx1].i4B_123]);

                    iLayer = 2;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    // One hit removes one level: 3 becomes 2 and shows m_asprBlocks[2], while 1
                    // becomes 0 and the layer is cleared.
                    m_asTile[nSelIdx2, nSelIdx1].i4B_123--;
                    iSprIdx = m_asTile[nSelIdx2, nSelIdx1].i4B_123;
                    if (iSprIdx == 0)
                    {
                        // The layer-2 sprite is read here, before BM_SetBlockImg below clears it.
                        // This lets the effect tell a SaveDuck last-level jelly, which shows
                        // sprite 103, from a plain one.
                        if (m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[iLayer].sprite == m_asprBlocks[103])
                        {
                            iElementIndex = (int)BlockElement.JellySpecial;
                        }
                        else
                        {
                            iElementIndex = (int)BlockElement.Jelly;
                        }
                    }
                    else
                    {
                        // A partial break uses the remaining level itself as the effect element.
                        iElementIndex = iSprIdx;
                    }

                    // Row 2, column 3 gives (3*TILE_SIZE, -2*TILE_SIZE), because rows grow
                    // downward.
                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    // The break effect comes from a pool. Open runs before the object is
                    // positioned at the tile.
                    var bbi = BlockBreakItem._POOL.Create();  // 젤리 깨지는 이펙트 class
                    bbi.Open(iElementIndex);
                    bbi.transform.localPosition = new Vector3(x, y);

                    Sprite spr2;
                    // When the level reaches 0, a null sprite empties layer 2.
                    if (iSprIdx == 0)
                    {
                        spr2 = null;
                    }
                    else
                    {
                        spr2 = m_asprBlocks[iSprIdx];
                    }
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, spr2);
                    // Only the jelly branch raises m_bCheckStartSpreadMilk in this method.
                    m_bCheckStartSpreadMilk = true;

                    // In SaveDuck missions the last remaining level is drawn with sprite 103,
                    // overriding the sprite set just above. The check at the top of this case uses
                    // that sprite to pick JellySpecial when the last level breaks.
                    if (m_iMissionKind == (int)KindAIData.AIData_EnumConceptKind.SaveDuck && m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 1)
                    {
                        BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, m_asprBlocks[103]);
                    }

                }

                break;   // 밖 : switch 의 break
            case KIND_CHECK_NEAR: // Check Near Jelly(+)

                // A hit caused by the board edge does not spread to the neighbours.
                if (iDieHow == DIE_BY_EDGE)
                {
                    break;
                }

                // The four orthogonal neighbours are: i=1 the row below, 2 the row above, 3 the
                // column to the left, 4 the column to the right. g is the neighbour's column and h
                // its row.
                for (int i = 1; i <= 4; i++)
                {
                    switch (i)
                    {
                        case 1:
                            g = nSelIdx1;
                            h = nSelIdx2 + 1;
                            break;
                        case 2:
                            g = nSelIdx1;
                            h = nSelIdx2 - 1;
                            break;
                        case 3:
                            g = nSelIdx1 - 1;
                            h = nSelIdx2;
                            break;
                        default:
                            g = nSelIdx1 + 1;
                            h = nSelIdx2;
                            break;
                    }

                    // Neighbours outside the current window, m_iStartTile1 to
                    // m_iStartTile1+MAXSCR_W-1 columns and m_iStartTile2 to
                    // m_iStartTile2+MAXSCR_H-1 rows, are skipped before any array access.
                    if (g < m_iStartTile1 || g >= m_iStartTile1 + MAXSCR_W)
                    {
                        continue;
                    }
                    if (h < m_iStartTile2 || h >= m_iStartTile2 + MAXSCR_H)
                    {
                        continue;
                    }
                    // Each neighbour takes a choco hit marked DIE_BY_NEAR. That kind never
                    // re-enters the near case, so the recursion stays one level deep apart from
                    // its own big-choco retry. One neighbour hit is enough to make this call
                    // return true.
                    if (BM_RemoveTileBlock(KIND_CHOCO_BLOCK, h, g, DIE_BY_NEAR))
                    {
                        bRemove = true;
                    }
                }
                break;
            case KIND_CHOCO_BLOCK: // Mid Choco Block(x)
                // Mid choco uses levels 1 to 5. The sprite for a level is MID_CHOCO_BLOCK_IDX +
                // level - 1, so level 3 maps to MID_CHOCO_BLOCK_IDX+2.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= 1 && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= 5)
                {
                    iSprIdx = MID_CHOCO_BLOCK_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 1;

                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iSprIdx]);

                    iLayer = 3;
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(34);

                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    int MidCkoBlockIdx = m_asTile[nSelIdx2, nSelIdx1].i6B_123;
                    // The crush effect is chosen by the level before the decrement below.
                    switch (MidCkoBlockIdx)
                    {
                        case 1:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.CHOCO_BLOCK_4_TO_3_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 2:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.CHOCO_BLOCK_3_TO_2_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 3:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.CHOCO_BLOCK_2_TO_1_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 4:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.CHOCO_BLOCK_2_TO_1_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 5:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.CHOCO_BLOCK_5_TO_4_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                    }



                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    // After the decrement, level 0 clears layer 3. Any other level redraws with
                    // that level's sprite, so 3 becoming 2 gives MID_CHOCO_BLOCK_IDX+1.
                    m_asTile[nSelIdx2, nSelIdx1].i6B_123--;
                    if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
                    {
                        spr = null;
                    }
                    else
                    {
                        iSprIdx = MID_CHOCO_BLOCK_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - 1;
                        spr = m_asprBlocks[iSprIdx];
                    }
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, spr);
                }
                else if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= JJ_STAGE2_OVEN_USE_IDX_START && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= JJ_STAGE2_OVEN_USE_IDX_END)
                {
                    // Oven states run from JJ_STAGE2_OVEN_USE_IDX_START to
                    // JJ_STAGE2_OVEN_USE_IDX_END in i6B_123. The sprite is offset from
                    // JJ_STAGE2_OVEN_IDX by the distance from START, so START+2 maps to
                    // JJ_STAGE2_OVEN_IDX+2.
                    iSprIdx = JJ_STAGE2_OVEN_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - JJ_STAGE2_OVEN_USE_IDX_START;

                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iSprIdx]);

                    iLayer = 3;
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(57);   // sfx_oven_result

                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    int OvenTileIdx = m_asTile[nSelIdx2, nSelIdx1].i6B_123;
                    // The effect is picked by the literal value before the decrement. Values
                    // outside 11 to 16 start no effect but are still hit.
                    switch (OvenTileIdx)
                    {
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.OVEN_BLOCK_4_TO_2_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 15:
                        case 16:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.OVEN_BLOCK_2_TO_1_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                    }



                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123--;
                    // Stepping below START ends the oven. The field is reset to 0 rather than left
                    // at START-1, layer 3 is cleared, and any cookie on the tile is set to
                    // MATCHING_EXCEPT.
                    if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_STAGE2_OVEN_USE_IDX_START - 1)
                    {
                        m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                        spr = null;

                        if (m_acCookie[nSelIdx2, nSelIdx1] != null)
                        {
                            m_acCookie[nSelIdx2, nSelIdx1].iMatching = MATCHING_EXCEPT;
                        }
                    }
                    else
                    {
                        iSprIdx = JJ_STAGE2_OVEN_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - JJ_STAGE2_OVEN_USE_IDX_START;
                        spr = m_asprBlocks[iSprIdx];
                    }
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, spr);
                }
                // The special blocks below are tested only when neither the mid-choco nor the oven
                // branch hit the tile, and they are tested in order. Only the first range that
                // matches is handled.
                if (!bRemove)
                {
                    // A C block first retries the same tile as a big-choco hit with DIE_NONE. The
                    // C block itself is cleared only when that retry removes nothing, so one hit
                    // never clears both.
                    if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == (int)ESpecialBlock.SPECIAL_BLOCK_C)  // Jelly Trans?
                    {
                        if (BM_RemoveTileBlock(KIND_COLOR_CHOCO_BLOCK, nSelIdx2, nSelIdx1, DIE_NONE) == false)
                        {
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(22);  // sfx_bomb_fire

                            // The mirror check receives sprite 8 for this block.
                            BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[8]);

                            iLayer = 2;

                            x = nSelIdx1 * TILE_SIZE;
                            y = -nSelIdx2 * TILE_SIZE;
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.JELLY_BOMB, null, -1, -1, x, y));

                            BM_SetPlayScore(SCORE_BLOCK);
                            bRemove = true;

                            m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                        }
                    }
                    else if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= SPECIAL_BLOCK_D && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= SPECIAL_BLOCK_G)
                    {
                        // D to F advance one step per hit toward G. A value already at G is not
                        // changed here. The tile must match an entry in m_lMugInfo; otherwise
                        // nothing is hit and the call returns false.
                        if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 < SPECIAL_BLOCK_G)
                        {
                            for (int j = 0; j < m_lMugInfo.Count; j++)
                            {
                                if (m_lMugInfo[j].iy == nSelIdx2 && m_lMugInfo[j].ix == nSelIdx1)
                                {
                                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)ESFX.Elf_solved);    // sfx_elf_solved
                                    BM_SetPlayScore(SCORE_BLOCK);
                                    bRemove = true;

                                    // The stage rises by one. Reaching SPECIAL_BLOCK_G finishes
                                    // the mug, and any other value only redraws it.
                                    m_asTile[nSelIdx2, nSelIdx1].i4B_123++;

                                    // The tile is converted into character-space coordinates (axis
                                    // 0 for x, 1 for y) with the elf gap, and both mug outcomes
                                    // place their objects there.
                                    fPosX = BM_PosCookie2Char(0, nSelIdx1, AdjustCookieCharUIPosGap((int)EMatchingPos.Elf_w));
                                    fPosY = BM_PosCookie2Char(1, nSelIdx2, AdjustCookieCharUIPosGap((int)EMatchingPos.Elf_h));
                                    // On finishing, the mug is drawn in its final stage on layer
                                    // 1, mission score is added, and a mission object is sent
                                    // flying from the tile.
                                    if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == SPECIAL_BLOCK_G)
                                    {
                                        BM_SetEtcImg(1, m_lMugInfo[j].goMugObj, m_lMugInfo[j].iMilkIndex, m_asTile[nSelIdx2, nSelIdx1].i4B_123);
                                        BM_SetPlayScore(SCORE_MISSION);
                                        int iMissionIndex = (int)EMission1.C;
                                        // TransformMissionObject returns the UI object and writes
                                        // its fly destination into v3FlyToTarget. The object is
                                        // then placed on the UI layer at the tile, at one-third
                                        // scale.
                                        GameObject goUIMission = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, iMissionIndex, m_iIngameMapNum, false, false);
                                        goUIMission.layer = (int)BM_eLayer.UI;
                                        goUIMission.transform.localPosition = new Vector3(fPosX, fPosY, 0f);
                                        goUIMission.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                                        goUIMission.transform.localScale = new Vector3(0.33333333f, 0.33333333f, 1f);
                                        Vector3 v3Pos = goUIMission.transform.localPosition;
                                        goUIMission.transform.localPosition = new Vector3(v3Pos.x, v3Pos.y, v3Pos.z);

                                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)ESFX.Item_get);   // sfx_item_get

                                        // The one-third scale is also passed to the fly coroutine,
                                        // which moves the object to v3FlyToTarget.
                                        StartCoroutine(BM_CoFlyUIObject(goUIMission, 0, m_iIngameMapNum, 1, 1, 0.33333333f, v3FlyToTarget.x, v3FlyToTarget.y, 0f));
                                        // The field is reset to 0 after the mission object is
                                        // sent, so the tile no longer holds a mug block.
                                        m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                                    }
                                    else
                                    {
                                        // An intermediate stage is redrawn through BM_SetEtcImg
                                        // with iLayer, which still holds its starting 0 on this
                                        // path. Effect 113 then plays at the tile position.
                                        BM_SetEtcImg(iLayer, m_lMugInfo[j].goMugObj, m_lMugInfo[j].iMilkIndex, m_asTile[nSelIdx2, nSelIdx1].i4B_123);

                                        StartCoroutine(BM_CoStartInGameEf(113, null, -1, -1, (int)fPosX, (int)fPosY, 0f, SKILL_EF_BG_BLACK_TIME, 0, 0f));
                                    }
                                    // Only the first mug entry at this tile is advanced.
                                    break;
                                }
                            }
                        }
                    }
                    else if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= SPECIAL_BLOCK_H && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= SPECIAL_BLOCK_J)
                    {
                        iLayer = 2;
                        if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == SPECIAL_BLOCK_H)
                        {
                            // Finishing clears the field and both layers 2 and 1 of the tile.
                            m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                            iLayer = 1;
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);

                            BM_SetPlayScore(SCORE_MISSION);
                            fPosX = BM_PosCookie2Char(0, nSelIdx1, AdjustCookieCharUIPosGap((int)EMatchingPos.Elf_w));
                            fPosY = BM_PosCookie2Char(1, nSelIdx2, AdjustCookieCharUIPosGap((int)EMatchingPos.Elf_h));

                            int EMission4Index;
                            GameObject goUIMission;
                            EMission4Index = (int)EMission1.D;
                            // Map number 0 is passed here, where the other mission calls pass
                            // m_iIngameMapNum. The object is shown at full scale, unlike the
                            // one-third scale used for mugs.
                            goUIMission = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, EMission4Index, 0, false, false);
                            goUIMission.layer = (int)BM_eLayer.UI;
                            goUIMission.transform.localPosition = new Vector3(fPosX, fPosY, 0f);
                            goUIMission.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                            goUIMission.transform.localScale = new Vector3(1f, 1f, 1f);

                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)ESFX.Item_get);   // sfx_item_get

                            StartCoroutine(BM_CoFlyUIObject(goUIMission, (int)EMissionID.Mission4, m_iIngameMapNum, 1, 2, 1f, v3FlyToTarget.x, v3FlyToTarget.y, 0.5f));

                            // The score effect position uses the same tile-to-character
                            // conversion, truncated to int.
                            x = (int)(BM_PosCookie2Char(0, nSelIdx1, AdjustCookieCharUIPosGap(4)));   // matching_pos_rect.w
                            y = (int)(BM_PosCookie2Char(1, nSelIdx2, AdjustCookieCharUIPosGap(5)));  // matching_pos_rect.h
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.COCOA_POWDER_HOLE_SCORE_2500, null, -1, -1, x, y));
                        }
                        else
                        {
                            m_asTile[nSelIdx2, nSelIdx1].i4B_123 -= 1;
                            switch (m_asTile[nSelIdx2, nSelIdx1].i4B_123)
                            {
                                case SPECIAL_BLOCK_H:
                                    iSprIdx = COCOAPOWDER_HOLE_IDX_1;
                                    break;
                                case SPECIAL_BLOCK_I:
                                    iSprIdx = COCOAPOWDER_HOLE_IDX_2;
                                    break;
                            }
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, m_asprBlocks[iSprIdx]);
                            x = nSelIdx1 * TILE_SIZE;
                            y = -nSelIdx2 * TILE_SIZE;
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.COCOA_POWDER_HOLE_CRUSHED, null, -1, -1, x, y));
                        }
                        // Every value in H to J counts as a hit, including the finishing step,
                        // which adds mission score instead of block score.
                        bRemove = true;
                    }
                    else if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 >= SPECIAL_BLOCK_K && m_asTile[nSelIdx2, nSelIdx1].i4B_123 <= SPECIAL_BLOCK_P)
                    {
                        // Broken milk uses K to P and loses 2 per hit. K+1 becomes K-1, which is
                        // below K, so it is cleared. K+3 becomes K+1 and is redrawn.
                        iLayer = 2;
                        x = nSelIdx1 * TILE_SIZE;
                        y = -nSelIdx2 * TILE_SIZE;
                        BM_SetPlayScore(SCORE_BLOCK);
                        bRemove = true;

                        m_asTile[nSelIdx2, nSelIdx1].i4B_123 -= 2;
                        // Once below K, the block is gone: the field is set to 0 rather than left
                        // below K, and layer 2 is emptied.
                        if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 < SPECIAL_BLOCK_K)
                        {
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30);  // sfx_jelly_remove

                            StartCoroutine(BM_CoStartInGameEf(InGameEf.BROKEN_MILK_RED, null, -1, -1, x, y));

                            m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);

                            // Every mirror entry at this tile is marked dead, its data is cleared
                            // and its active effect destroyed. The loop does not stop at the first
                            // match, and each edited copy is stored back at index r.
                            for (int r = 0; r < m_lMirrorInfo.Count; r++)
                            {
                                _sMirrorInfo mi = m_lMirrorInfo[r];
                                if (mi.iPosy == nSelIdx2 && mi.iPosx == nSelIdx1)
                                {
                                    mi.bMirrorLive = false;
                                    mi.lMirrorData.Clear();
                                    if (mi.goMirrorActiveEf != null)
                                    {
                                        Destroy(mi.goMirrorActiveEf);
                                        mi.goMirrorActiveEf = null;
                                    }

                                    m_lMirrorInfo[r] = mi;
                                }

                            }
                        }
                        else
                        {
                            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(20);  // sfx_dissolve

                            StartCoroutine(BM_CoStartInGameEf(InGameEf.BROKEN_MILK_BLACK, null, -1, -1, x, y));
                            // Each remaining value selects one of the BROKEN_MILK sprites. A value
                            // with no case keeps the iSprIdx set earlier in this call.
                            switch (m_asTile[nSelIdx2, nSelIdx1].i4B_123)
                            {
                                case SPECIAL_BLOCK_K:
                                    iSprIdx = BROKEN_MILK_IDX_1;
                                    break;
                                case 12:
                                    iSprIdx = BROKEN_MILK_IDX_2;
                                    break;
                                case 13:
                                    iSprIdx = BROKEN_MILK_IDX_3;
                                    break;
                                case 14:
                                    iSprIdx = BROKEN_MILK_IDX_4;
                                    break;
                                case SPECIAL_BLOCK_O:
                                    iSprIdx = BROKEN_MILK_IDX_5;
                                    break;
                                case SPECIAL_BLOCK_P:
                                    iSprIdx = BROKEN_MILK_IDX_6;
                                    break;
                            }
                            BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, m_asprBlocks[iSprIdx]);
                        }

                    }

                    else if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == SPECIAL_BLOCK_V)  // Caramel Trans?
                    {
                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(30);  // sfx_jelly_remove

                        // The mirror check receives the caramel bubble base sprite.
                        BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[JJ_CARAMEL_BUBBLE_BASE_IDX]);

                        iLayer = 2;
                        x = nSelIdx1 * TILE_SIZE;
                        y = -nSelIdx2 * TILE_SIZE;
                        StartCoroutine(BM_CoStartInGameEf(InGameEf.CARAMEL_BUBBLE_CRUSHED, null, -1, -1, x, y));


                        BM_SetPlayScore(SCORE_BLOCK);
                        bRemove = true;

                        // The caramel bubble is cleared in a single hit.
                        m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                        BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);

                        // Unless an orange hit popped the bubble, a big choco block is created on
                        // the same tile at m_iVolcanoChocoBlockStep. The bubble therefore turns
                        // into choco rather than leaving the tile empty.
                        if (iDieHow != DIE_BY_ORANGE)
                        {
                            BM_CreateTileBlock(KIND_COLOR_CHOCO_BLOCK, nSelIdx2, nSelIdx1, m_iVolcanoChocoBlockStep, false);
                        }
                    }
                    else if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_SLOT_MACHINE_BACK)  // Slot Marker
                    {
                        // A slot marker is matched through i6B_123. Each slot machine in
                        // m_lSlotMachineInfo covers column ix at rows iy and iy+1. This branch
                        // never sets bRemove, so it returns false and the tail below is skipped.
                        int xx, yy;
                        bool bFind = false;

                        for (int ms = 0; ms < m_lSlotMachineInfo.Count; ms++)
                        {
                            for (int mi = 0; mi < 2; mi++)
                            {
                                xx = m_lSlotMachineInfo[ms].ix;
                                yy = m_lSlotMachineInfo[ms].iy + mi;
                                // Completed machines are skipped. The first incomplete machine
                                // that covers this tile has its animation count reset to 0, and
                                // the search then stops.
                                if (m_lSlotMachineInfo[ms].bComplete)
                                {
                                    continue;
                                }
                                if (nSelIdx1 == xx && nSelIdx2 == yy)
                                {
                                    // The entry is copied out, its animation count is reset, and
                                    // the copy is stored back at index ms.
                                    _sSlotMachineInfo ssm3 = m_lSlotMachineInfo[ms];
                                    ssm3.iSlotMachineAniCnt = 0;
                                    m_lSlotMachineInfo[ms] = ssm3;

                                    bFind = true;
                                    break;
                                }
                            }
                            if (bFind)
                            {
                                break;
                            }
                        }

                    }
                }
                break;
            case KIND_COLOR_CHOCO_BLOCK: // Big Choco Block

                // A big choco block is the literal value 6 in i6B_123 and is cleared in one hit.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 6)
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(33);   // sfx_chocoblock

                    // The mirror check receives sprite 31.
                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[31]);

                    iLayer = 3;
                    // Instantiate COLOR_CHOCO_BLOCK effect
                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    StartCoroutine(BM_CoStartInGameEf(InGameEf.COLOR_CHOCO_BLOCK, null, -1, -1, x, y));


                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                else if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 >= JJ_STAGE2_OVEN_USE_IDX_START && m_asTile[nSelIdx2, nSelIdx1].i6B_123 <= JJ_STAGE2_OVEN_USE_IDX_END)
                {
                    // This oven handling matches the oven branch of the mid-choco case step for
                    // step, so a big-choco retry from a C block also wears down an oven.
                    iSprIdx = JJ_STAGE2_OVEN_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - JJ_STAGE2_OVEN_USE_IDX_START;


                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[iSprIdx]);

                    iLayer = 3;
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(57);   // sfx_oven_result

                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    switch (m_asTile[nSelIdx2, nSelIdx1].i6B_123)
                    {
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.OVEN_BLOCK_4_TO_2_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                        case 15:
                        case 16:
                            StartCoroutine(BM_CoStartInGameEf(InGameEf.OVEN_BLOCK_2_TO_1_HOLE_CRUSHED, null, -1, -1, x, y));
                            break;
                    }


                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123--;
                    // As in the mid-choco case, stepping below START resets the field to 0, clears
                    // layer 3 and sets any cookie on the tile to MATCHING_EXCEPT.
                    if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_STAGE2_OVEN_USE_IDX_START - 1)
                    {
                        m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                        spr = null;

                        if (m_acCookie[nSelIdx2, nSelIdx1] != null)
                        {
                            m_acCookie[nSelIdx2, nSelIdx1].iMatching = MATCHING_EXCEPT;
                        }
                    }
                    else
                    {
                        iSprIdx = JJ_STAGE2_OVEN_IDX + m_asTile[nSelIdx2, nSelIdx1].i6B_123 - JJ_STAGE2_OVEN_USE_IDX_START;
                        spr = m_asprBlocks[iSprIdx];
                    }
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, spr);

                }
                break;
            case 4:
                // Kind 4 matches the literal value 7 and clears layer 3 in one hit, with sprite 32
                // for the mirror check and effect 62.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 7)
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(32);

                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[32]);

                    iLayer = 3;
                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    StartCoroutine(BM_CoStartInGameEf(62, null, -1, -1, x, y));

                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                break;
            case 5:    // VolcanoBlock Motif
                // Volcano ash sits in i4B_123 as eSpawnRatio.SPC_ASH and is cleared in one hit.
                if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == (int)eSpawnRatio.SPC_ASH)
                {
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)ESFX.Volcano_square_bomb_attack); // sfx_volcano_square_bomb_attack

                    BM_CheckMirrorData(nSelIdx2, nSelIdx1, m_asprBlocks[P4_VOLCANO_ASH_IDX]);

                    iLayer = 2;
                    x = nSelIdx1 * TILE_SIZE;
                    y = -nSelIdx2 * TILE_SIZE;
                    StartCoroutine(BM_SpriteAniSrc(0, 0, x, y, 0F));

                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i4B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);

                    // After the ash is cleared, a kind-8 block is created on the same tile with 25
                    // and true. The volcano choco ash check then runs with 2.
                    BM_CreateTileBlock(8, nSelIdx2, nSelIdx1, 25, true);
                    BM_CheckVolcanoChocoAshActive(nSelIdx2, nSelIdx1, 2);
                }
                break;
            case 6:
                // Kinds 6, 7, 9 and 10 each match a single i6B_123 value and clear layer 3 in one
                // hit, with score but no sound or effect.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 24)
                {
                    iLayer = 3;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                break;
            case 7:    // Volcano Motif
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_VOLCANO_CHOCO_IDX)
                {
                    iLayer = 3;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                break;
            case 8:    // Snow Rabbit Motif
                // The snow rabbit counts hits in i6B_45 as two digits. It is cleared only when the
                // combined value equals JJ_SNOW_RABBITATTACK_COOKIE_CNT, and every hit returns
                // true.
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_SNOW_RABBIT)
                {
                    iLayer = 3;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    if (iDieHow == DIE_BY_RABBITATTACK)
                    {
                        // A rabbit-attack hit sets the ones digit to 1 and keeps the tens and
                        // above, so 10 becomes 11. A repeat attack leaves 11 unchanged.
                        m_asTile[nSelIdx2, nSelIdx1].i6B_45 = m_asTile[nSelIdx2, nSelIdx1].i6B_45 / 10 * 10 + 1;
                    }
                    else
                    {
                        // Any other hit sets the tens digit to 1 and keeps the ones, so 1 becomes
                        // 11. A repeat hit of the same kind leaves the value unchanged.
                        m_asTile[nSelIdx2, nSelIdx1].i6B_45 = 10 + m_asTile[nSelIdx2, nSelIdx1].i6B_45 % 10;
                    }
                    if (m_asTile[nSelIdx2, nSelIdx1].i6B_45 == JJ_SNOW_RABBITATTACK_COOKIE_CNT)
                    {
                        m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                        BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                    }
                }
                break;
            case 9:    // Snow Rabbitattack Motif
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == JJ_SNOW_RABBIT_ATTACK_COOKIE)
                {
                    iLayer = 3;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                break;
            case 10:
                if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 28)
                {
                    iLayer = 3;
                    BM_SetPlayScore(SCORE_BLOCK);
                    bRemove = true;

                    m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 0;
                    BM_SetBlockImg(nSelIdx2, nSelIdx1, iLayer, null);
                }
                break;
        }

        // The tail runs only after a hit. For a near hit, it runs for the centre tile, while each
        // neighbour that was hit already ran its own tail inside the recursive call.
        if (bRemove)
        {
            // Duck rescue is checked only in SaveDuck missions, never for a near hit, and only
            // when both fields of this tile are now 0.
            if ((m_iMissionKind == (int)KindAIData.AIData_EnumConceptKind.SaveDuck) && (iKind != KIND_CHECK_NEAR) && (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 0) && (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0))
            {
                int chkx, chky;
                int chkduck = -1;
                // The first 10 entries of m_asDuckInfo are searched for an unsaved duck whose
                // iDuckSize square, starting at (iDuckTileX, iDuckTileY), contains this tile. j
                // offsets the column and k the row, and the first match wins.
                for (int i = 0; i < 10; i++)
                {
                    if ((!m_asDuckInfo[i].bSave) && (m_asDuckInfo[i].iDuckSize > 0))
                    {
                        for (int j = 0; j < m_asDuckInfo[i].iDuckSize; j++)
                        {
                            for (int k = 0; k < m_asDuckInfo[i].iDuckSize; k++)
                            {
                                chkx = m_asDuckInfo[i].iDuckTileX + j;
                                chky = m_asDuckInfo[i].iDuckTileY + k;
                                if (chkx == nSelIdx1 && chky == nSelIdx2)
                                {
                                    chkduck = i;
                                    break;
                                }
                            }
                            if (chkduck != -1)
                            {
                                break;
                            }
                        }
                    }
                    if (chkduck != -1)
                    {
                        break;
                    }
                }

                // The duck is freed only if every tile of its square has both fields at 0. A
                // size-2 duck at column 4, row 6 checks (4,6), (5,6), (4,7) and (5,7). One tile
                // still blocked leaves bChange true and nothing happens.
                if (chkduck != -1)
                {
                    bChange = false;
                    for (int j = 0; j < m_asDuckInfo[chkduck].iDuckSize; j++)
                    {
                        for (int k = 0; k < m_asDuckInfo[chkduck].iDuckSize; k++)
                        {
                            chkx = m_asDuckInfo[chkduck].iDuckTileX + j;
                            chky = m_asDuckInfo[chkduck].iDuckTileY + k;
                            if (m_asTile[chky, chkx].i4B_123 > 0 || m_asTile[chky, chkx].i6B_123 > 0)
                            {
                                bChange = true;
                                break;
                            }
                        }
                        if (bChange)
                        {
                            break;
                        }
                    }

                    if (!bChange)
                    {
                        // The duck is marked saved, so it is never found again. Mission score is
                        // added, and layer 1 is cleared on the duck's top-left tile only.
                        iLayer = 1;
                        m_asDuckInfo[chkduck].bSave = true;
                        BM_SetPlayScore(SCORE_MISSION);

                        chkx = m_asDuckInfo[chkduck].iDuckTileX;
                        chky = m_asDuckInfo[chkduck].iDuckTileY;
                        BM_SetBlockImg(chky, chkx, iLayer, null);

                        fPosX = BM_PosCookie2Char(0, chkx, AdjustCookieCharUIPosGap((int)EMatchingPos.Duck_w));
                        fPosY = BM_PosCookie2Char(1, chky, AdjustCookieCharUIPosGap((int)EMatchingPos.Duck_h));
                        int iMissionIndex = (int)EMission3.A;
                        GameObject goUIMission = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, iMissionIndex, m_iIngameMapNum, false, true);

                        int iDuckSize = m_asDuckInfo[chkduck].iDuckSize;

                        // The mission object is scaled by size/3, so a size-3 duck shows at scale
                        // 1 and a size-6 duck at scale 2.
                        goUIMission.transform.localScale = new Vector3(iDuckSize/3f, iDuckSize/3f, 1f);
                        goUIMission.transform.localPosition = new Vector3(fPosX, fPosY, 0f);
                        Vector3 v3Pos = goUIMission.transform.localPosition;

                        // The object is shifted right and down toward the square's centre. Sizes
                        // 2, 4, 5 and 6 use 37*(size-1), so size 4 gives 111; size 3 uses
                        // TILE_SIZE. Other sizes are not shifted.
                        switch (iDuckSize)
                        {
                            case 2:
                                goUIMission.transform.localPosition = new Vector3(v3Pos.x + 37f, v3Pos.y - 37f, v3Pos.z);
                                break;
                            case 3:
                                goUIMission.transform.localPosition = new Vector3(v3Pos.x + TILE_SIZE, v3Pos.y - TILE_SIZE, v3Pos.z);
                                break;
                            case 4:
                                goUIMission.transform.localPosition = new Vector3(v3Pos.x + 111f, v3Pos.y - 111f, v3Pos.z);
                                break;
                            case 5:
                                goUIMission.transform.localPosition = new Vector3(v3Pos.x + 148f, v3Pos.y - 148f, v3Pos.z);
                                break;
                            case 6:
                                goUIMission.transform.localPosition = new Vector3(v3Pos.x + 185f, v3Pos.y - 185f, v3Pos.z);
                                break;
                        }

                        goUIMission.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

                        int x_size, y_size;
                        // One crush effect is started per tile of the square. x_size steps the
                        // rows and y_size the columns.
                        for (x_size = 0; x_size < iDuckSize; x_size++)
                        {
                            for (y_size = 0; y_size < iDuckSize; y_size++)
                            {
                                fPosX = BM_PosCookie2Char(0, chkx + y_size, AdjustCookieCharUIPosGap((int)EMatchingPos.Duck_w));
                                fPosY = BM_PosCookie2Char(1, chky + x_size, AdjustCookieCharUIPosGap((int)EMatchingPos.Duck_h));
                                StartCoroutine(BM_CoStartInGameEf(InGameEf.CARAMEL_BUBBLE_AROUND_CRUSH, null, -1, -1, (int)fPosX, (int)fPosY, 0f, 0.6f, 0, 0f));
                            }
                        }

                        // A second mission object is parented to the first at its local origin, so
                        // it moves with it during the flight and plays the duck animation clip
                        // loaded from Resources.
                        GameObject goEf = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, iMissionIndex, m_iIngameMapNum, false, false);
                        goEf.transform.parent = goUIMission.transform;
                        goEf.transform.localPosition = new Vector3(0f, 0f, 0f);

                        AnimationClip aniClip = Resources.Load<AnimationClip>("AnimationClip/Duck_2M_001");
                        goEf.AddComponent<Animation>();
                        goEf.GetComponent<Animation>().AddClip(aniClip, aniClip.name);
                        goEf.GetComponent<Animation>().Play(aniClip.name);

                        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)ESFX.Item_get);  // sfx_item_get

                        // The duck size is passed to the fly coroutine along with the one-third
                        // scale and the target from TransformMissionObject.
                        StartCoroutine(BM_CoFlyUIObject(goUIMission, (int)EMissionID.Mission3, m_iIngameMapNum, 1, iDuckSize, 0.33333333f, v3FlyToTarget.x, v3FlyToTarget.y, 0.5f));
                    }
                }
            }

            {
                int xx5, yy5, dir5, side5, mi5, backDir5;
                bool bRevLive;
                // Pipes are checked on the four neighbours in the same order as the near case: l=1
                // below, 2 above, 3 left, 4 right. l is compared with pipe directions.
                for (int l = 1; l <= 4; l++)
                {
                    switch (l)
                    {
                        case 1:
                            g = nSelIdx1;
                            h = nSelIdx2 + 1;
                            break;
                        case 2:
                            g = nSelIdx1;
                            h = nSelIdx2 - 1;
                            break;
                        case 3:
                            g = nSelIdx1 - 1;
                            h = nSelIdx2;
                            break;
                        default:
                            g = nSelIdx1 + 1;
                            h = nSelIdx2;
                            break;
                    }
                    if (BM_IsPipeImgTile(h, g))
                    {
                        // iD1_34 indexes m_asPipeInfo for a pipe whose in-direction equals l. Milk
                        // found at that pipe's out end by BM_CheckPipeMilk comes back as a milk
                        // index greater than 0.
                        if (m_asTile[h, g].iD1_34 > 0 && m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeInDir == l)
                        {
                            xx5 = m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeOutTileX;
                            yy5 = m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeOutTileY;
                            mi5 = BM_CheckPipeMilk(yy5, xx5, m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeOutDir);
                            if (mi5 > 0)
                            {
                                xx5 = m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeInTileX;
                                yy5 = m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeInTileY;
                                // The milk enters only a moving-milk tile. A tile with no milk
                                // (i3K_1 of 0) always accepts it; a tile that already holds milk
                                // accepts it only when mi5 equals m_iCurSucMilkIndex, and then it
                                // also starts the combine coroutine.
                                if (BM_IsMovingMilkTile(nSelIdx2, nSelIdx1))
                                {
                                    bRevLive = false;
                                    if (m_asTile[nSelIdx2, nSelIdx1].i3K_1 == 0)
                                    {
                                        bRevLive = true;
                                    }
                                    else
                                    {
                                        if (m_iCurSucMilkIndex == mi5)
                                        {
                                            bRevLive = true;
                                            StartCoroutine(BM_coSetMixMilkFnCombine(nSelIdx2, nSelIdx1));
                                        }
                                    }

                                    if (bRevLive)
                                    {
                                        // The spread starts from the pipe's in tile, in the back
                                        // direction of the pipe's in-direction that
                                        // BM_GetBlockBackDir computes.
                                        dir5 = m_asPipeInfo[m_asTile[h, g].iD1_34].iPipeInDir;
                                        dir5 = BM_GetBlockBackDir(dir5, yy5, xx5);
                                        // Side 0 is used when the milk is the current milk index
                                        // and side 1 otherwise. It selects the plane of
                                        // m_aiCheckSpreadMilk that is flagged for this tile.
                                        if (m_iCurMilkIndex == mi5)
                                        {
                                            side5 = 0;
                                        }
                                        else
                                        {
                                            side5 = 1;
                                        }
                                        m_asTile[nSelIdx2, nSelIdx1].i3K_1 = mi5;

                                        m_aiCheckSpreadMilk[side5, nSelIdx2, nSelIdx1] = 1;
                                        BM_CreateSpreadMilkObj(nSelIdx2, nSelIdx1, yy5, xx5, side5, mi5, dir5, 0.4f);
                                    }
                                }
                            }
                        }
                        // iD1_56 indexes a pipe whose out-direction, reversed, points back along
                        // l. Its milk is looked up at the in end, and the spread starts from the
                        // out tile in the out-direction. This is the mirror of the check above.
                        if (m_asTile[h, g].iD1_56 > 0)
                        {
                            backDir5 = BM_GetSimpleBackDir(m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeOutDir);
                            if (backDir5 == l)
                            {
                                xx5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeInTileX;
                                yy5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeInTileY;
                                dir5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeInDir;
                                dir5 = BM_GetBlockBackDir(dir5, yy5, xx5);
                                mi5 = BM_CheckPipeMilk(yy5, xx5, dir5);
                                if (mi5 > 0)
                                {
                                    xx5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeOutTileX;
                                    yy5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeOutTileY;
                                    dir5 = m_asPipeInfo[m_asTile[h, g].iD1_56].iPipeOutDir;
                                    if (BM_IsMovingMilkTile(nSelIdx2, nSelIdx1))
                                    {
                                        bRevLive = false;
                                        if (m_asTile[nSelIdx2, nSelIdx1].i3K_1 == 0)
                                        {
                                            bRevLive = true;
                                        }
                                        else
                                        {
                                            if (m_iCurSucMilkIndex == mi5)
                                            {
                                                bRevLive = true;
                                                StartCoroutine(BM_coSetMixMilkFnCombine(nSelIdx2, nSelIdx1));
                                            }
                                        }

                                        if (bRevLive)
                                        {
                                            if (m_iCurMilkIndex == mi5)
                                            {
                                                side5 = 0;
                                            }
                                            else
                                            {
                                                side5 = 1;
                                            }
                                            m_asTile[nSelIdx2, nSelIdx1].i3K_1 = mi5;
                                            m_aiCheckSpreadMilk[side5, nSelIdx2, nSelIdx1] = 1;
                                            BM_CreateSpreadMilkObj(nSelIdx2, nSelIdx1, yy5, xx5, side5, mi5, dir5, 0.4f);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Layer 4 is hidden on a moving-milk tile unless the tile is a spawn tile.
            if (!BM_IsSpawnFromTile(nSelIdx2, nSelIdx1))
            {
                if (BM_IsMovingMilkTile(nSelIdx2, nSelIdx1))
                {
                    iLayer = 4;
                    m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[iLayer].gameObject.SetActive(false);
                }
            }

        }
        // The result is false when no branch matched, for a slot-marker hit, and for a near hit
        // where no neighbour was hit.
        return bRemove;
    }


}
