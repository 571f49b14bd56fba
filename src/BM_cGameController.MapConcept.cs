/*
 * Rebuilds the map's gimmick state from the tile grid m_asTile. It collects puzzle chains,
 * scrambles the puzzle tiles that fall near the camera positions, and records pipe entry and exit
 * tiles. It also rebuilds the mug, mirror, arrow and volcano-chocolate lists together with their
 * sprite objects. Most sections first destroy the GameObjects and clear the lists left by an
 * earlier run, then scan the grid row by row and fill shared fields of BM_cGameController. Puzzle
 * chains must be collected before the scramble, because the scramble reads m_alPuzInfo and
 * rewrites both the tile codes and the layer rotations. The boom, cage-bird, mirror, arrow and
 * volcano sections start a coroutine when they find a matching tile.
 */
using UnityEngine;
using System;
using DG.Tweening;


public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

    //-------------------------------
    //퍼즐세팅
    //-------------------------------

    void BM_SettingMapConceptData() {

        // sMugInfo and sVolcaChocoInfo are single scratch values. The tile loops below refill them
        // field by field before each Add. Any field a loop does not set keeps whatever the
        // previous tile left in it.
        _sMugInfo   sMugInfo = new _sMugInfo();
        _sGameManager   sManager = m_sGameManager;

        _sVolcaChocoInfo    sVolcaChocoInfo=new _sVolcaChocoInfo();

        // Stays false unless the start scan below finds a first-order puzzle tile. Both the
        // scramble block and the milk sprite caching are gated on it.
        m_bPuzzleMap = false;

        _sPuzzleInfo    sPuzzleInfo;
        _sTileInfo      sTileInfo;
        int     iPuzzleOrder = 0;
        int     iPuzzleBlockDir=0;

        int     iSetPuzDir = 0;
        int     iTempTileX = 0;
        int     iTempTileY = 0;
        int     iPuzzleTileX=0;
        int     iPuzzleTileY=0;

        // These loop counters are shared by every section and reused with different roles. Near
        // the end, p and n become the row and column of volcano footprint tiles.
        int     i, j, k;
        int     p, n;

        bool    bResetPuzzleData = false;

        bool    bFoundPuzzle = false;

        // Wipes the results of any earlier run over the full 50 puzzle indices by 16 root slots.
        // It destroys each puzzle root object and each pass-milk object up to MAX_PUZZLE_ORDER,
        // then clears both lists. This keeps a reload from stacking duplicate chains or leaving
        // orphaned sprites.
        for(i=0;i<50;i++) {
            for (j = 0; j < 16; j++) {
                m_alPuzInfo[i, j].Clear();
                for (k = 0; k < m_alPuzzleRoot[i, j].size; k++) {
                    if (m_alPuzzleRoot[i, j][k].goPuzzleRoot != null) {
                        Destroy(m_alPuzzleRoot[i, j][k].goPuzzleRoot);
                    }
                }

                m_alPuzzleRoot[i, j].Clear();

                for (n = 0; n < MAX_PUZZLE_ORDER; n++) {
                    if (m_PuzzleRootManager[i].asPuzPassMilk[j, n].goPuzPassMilk != null) {
                        Destroy(m_PuzzleRootManager[i].asPuzPassMilk[j, n].goPuzPassMilk);
                    }
                }

            }
        }

        // Puzzle indices are 1-based in tile data and stored 0-based (p - 1) in m_alPuzInfo.
        // Indices must be contiguous: if index 3 has no start tile, indices 4 to 50 are never
        // looked at.
        for (p = 1; p <= 50; p++) {

            bResetPuzzleData = false;
            bFoundPuzzle = false;

            // 퍼즐장치 정보 초기화   
            for ( k = 0; k < m_iMapSizeH; k++) {
                for ( n = 0; n < m_iMapSizeW; n++) {

                    // Both are reset for every tile, so within this method each start tile goes
                    // into root slot 0 with order 1. Later orders are handled by
                    // BM_SettingPuzData.
                    m_iTempPuzRootIdx = 0;
                    iPuzzleOrder = 1;
                    sTileInfo = m_asTile[k, n];

                    // A start tile on layer 0 carries this puzzle index in iD4_12, order 1 in
                    // iD4_34 and zero in iD4_8. The stored image direction comes from iD4_56.
                    if(sTileInfo.iD4_12 == p && sTileInfo.iD4_8 == 0 && sTileInfo.iD4_34 == iPuzzleOrder){  //First 

                        m_bPuzzleMap = true;
                        bFoundPuzzle = true;

                        sPuzzleInfo = new _sPuzzleInfo();

                        sPuzzleInfo.iPuzzleIndex    = p;
                        sPuzzleInfo.iPuzzleTileX    = n;
                        sPuzzleInfo.iPuzzleTileY    = k;
                        sPuzzleInfo.iPuzzleOrder    = iPuzzleOrder;
                        sPuzzleInfo.iPuzzleLayer    = 0;
                        // The chained assignment also loads iPuzzleBlockDir, which chooses which
                        // neighbours the loop below may test. If both layers match on one tile,
                        // the layer-1 value assigned next wins.
                        sPuzzleInfo.iPuzzleImgDir   = iPuzzleBlockDir = sTileInfo.iD4_56;

						m_alPuzInfo[p - 1, m_iTempPuzRootIdx].Add(sPuzzleInfo);
					}

                    // Layer 1 reads its index, order and image direction from the iD5 fields. The
                    // iD4_8 == 0 test is shared with layer 0, so a nonzero iD4_8 blocks both
                    // layers.
                    if (sTileInfo.iD5_12 == p && sTileInfo.iD4_8 == 0 && sTileInfo.iD5_34 == iPuzzleOrder) {  //Second 

                        m_bPuzzleMap = true;
                        bFoundPuzzle = true;

                        sPuzzleInfo = new _sPuzzleInfo();

                        sPuzzleInfo.iPuzzleIndex = p;
                        sPuzzleInfo.iPuzzleTileX = n;
                        sPuzzleInfo.iPuzzleTileY = k;
                        sPuzzleInfo.iPuzzleOrder = iPuzzleOrder;
                        sPuzzleInfo.iPuzzleLayer = 1;
                        sPuzzleInfo.iPuzzleImgDir   = iPuzzleBlockDir = sTileInfo.iD5_56;

						m_alPuzInfo[p - 1, m_iTempPuzRootIdx].Add(sPuzzleInfo);
					}

                    if (bFoundPuzzle == true) {

                        // Next~ 
                        for (j=1;j<=4;j++) {

                            // Skips neighbours by block direction, with j = 1 to 4 meaning row+1,
                            // row-1, column-1 and column+1. Direction 1 keeps only the two
                            // vertical neighbours and 2 only the two horizontal ones. Directions 3
                            // to 6 keep two neighbours, 7 to 10 keep three, and any other value
                            // keeps all four. For example, direction 3 tests only j = 1 (row k+1)
                            // and j = 4 (column n+1).
                            switch(iPuzzleBlockDir) {
                                case 1:
                                    if (j == 3 || j == 4) {
                                        continue;
                                    }
                                    
                                    break;
                                case 2:
                                    if (j == 1 || j == 2) {
                                        continue;
                                    }
                                    break;
                                case 3:
                                    if (j == 2 || j == 3) {
                                        continue;
                                    }
                                    break;
                                case 4:
                                    if (j == 2 || j == 4) {
                                        continue;
                                    }
                                    break;
                                case 5:
                                    if (j == 1 || j == 4) {
                                        continue;
                                    }
                                    break;
                                case 6:
                                    if (j == 1 || j == 3) {
                                        continue;
                                    }
                                    break;
                                case 7:
                                    if (j == 1) {
                                        continue;
                                    }
                                    break;
                                case 8:
                                    if (j == 3) {
                                        continue;
                                    }
                                    break;
                                case 9:
                                    if (j == 2) {
                                        continue;
                                    }
                                    break;
                                case 10:
                                    if (j == 4) {
                                        continue;
                                    }
                                    break;

                            }

                            // Turns j into the neighbour tile. Y grows downward in rows, so j = 1
                            // is the tile below and j = 2 the tile above. Edge tiles produce
                            // coordinates of -1 or of the map width or height.
                            switch (j) {
                                case 1:
                                    iTempTileX = n;
                                    iTempTileY = k + 1;
                                    break;

                                case 2:
                                    iTempTileX = n;
                                    iTempTileY = k - 1;
                                    break;

                                case 3:
                                    iTempTileX = n - 1;
                                    iTempTileY = k;
                                    break;

                                case 4:
                                    iTempTileX = n + 1;
                                    iTempTileY = k;
                                    break;

                            }
                            // A neighbour qualifies only if neither puzzle layer shows an image
                            // there and it is either not a block tile or has i1W_5 set.
                            if(BM_IsPuzzleImgTile(0, iTempTileY, iTempTileX)==0 &&
                                BM_IsPuzzleImgTile(1, iTempTileY, iTempTileX) == 0){

                                if(!BM_IsBlockTile(iTempTileY, iTempTileX) || m_asTile[iTempTileY, iTempTileX].i1W_5==1) {
                                    // Stores the direction pointing back from that neighbour to
                                    // the start tile (1↔2, 3↔4). The break after this switch
                                    // leaves the j loop, so the first qualifying neighbour in j
                                    // order wins. If none qualifies, iSetPuzDir keeps its earlier
                                    // value, which is 0 for the first puzzle.
                                    switch(j) {
                                        case 1:
                                            iSetPuzDir = 2;
                                            break;
                                        case 2:
                                            iSetPuzDir = 1;
                                            break;
                                        case 3:
                                            iSetPuzDir = 4;
                                            break;
                                        case 4:
                                            iSetPuzDir = 3;
                                            break;
                                    }
                                    break;
                                }
                            }

                        }

                        // Marks index p as present so the outer loop goes on to p + 1.
                        // BM_SettingPuzData then continues the chain from this tile with order 2
                        // in the same 0-based puzzle and root slot.
                        bResetPuzzleData = true;

                        BM_SettingPuzData(k, n, iPuzzleOrder + 1, p - 1, m_iTempPuzRootIdx, iSetPuzDir);
                    }

                    // Only one start tile per puzzle index is taken: the first one in row-major
                    // order. Both grid loops stop as soon as it is handled.
                    if (bFoundPuzzle == true) {
                        break;
                    }
                }

                if (bFoundPuzzle == true) {
                    break;
                }
            }

            // Stops the whole index scan at the first index with no start tile.
            if (bResetPuzzleData == false) {
                break;
            }
        }

        // Scrambles puzzle tiles in up to five areas. Each area has a quota of rotations, which is
        // split across puzzles in proportion to how many rotatable tiles each has inside the area.
        // Each unit of quota becomes one rotation step on a randomly chosen tile.
        if (m_bPuzzleMap == true) {
            int[] alPuzCntInfo = new int[50];
            int[]   alLockPuzzleRootInfo = new int[50];
            int iTotPuzCntInfo = 0;

            // Each pass reads a two-digit quota from the game manager. For iRand1 = 3051207, areas
            // 0 to 3 get 7, 12, 5 and 3, and area 4 takes iRand2 % 100. A quota of 0 or less skips
            // the area.
            for (j = 0; j < 5; j++) {
                for (k= 0; k < 50; k++) {
                    alPuzCntInfo[k] = 0;
                }

                for (k = 0; k < 50; k++) {
                    alLockPuzzleRootInfo[k] = 0;
                }

                switch (j) {

                case 0:
                        iTotPuzCntInfo = (sManager.iRand1 % 100);
                        if (iTotPuzCntInfo <= 0) {
                            continue;
                        }
                        break;
                case 1:
                        iTotPuzCntInfo = ((sManager.iRand1 / 100) % 100);
                        if (iTotPuzCntInfo <= 0) {
                            continue;
                        }

                        break;
                case 2:
                        iTotPuzCntInfo = ((sManager.iRand1 / 10000) % 100);
                        if (iTotPuzCntInfo <= 0) {
                            continue;
                        }

                        break;
                case 3:
                        iTotPuzCntInfo = ((sManager.iRand1 / 1000000) % 100);
                        if (iTotPuzCntInfo <= 0) {
                            continue;
                        }

                        break;
                case 4:
                        iTotPuzCntInfo = (sManager.iRand2 % 100);
                        if (iTotPuzCntInfo <= 0) {
                            continue;
                        }

                        break;

                }

                //정보 담기
                int     l;
                // The area is a 9 by 9 tile window centred on camera position j: rows
                // aiCamPos[j,0]-4 up to +4 and columns aiCamPos[j,1]-4 up to +4.
                int     iStartPosY = sManager.aiCamPos[j, 0] - 4;
                int     iStartPosX = sManager.aiCamPos[j, 1] - 4;

                int     iPuzFoundTotCount = 0;

                for (p = 0; p < 50; p++) {

                    for(n = 0; n<16;n++) {

                        // A puzzle group counts only if every one of its entries lies inside the
                        // window. Any entry outside clears bFoundPuzzle.
                        if (m_alPuzInfo[p, n].Count > 0) {
                            bFoundPuzzle = true;
                            for (l = 0; l < m_alPuzInfo[p, n].Count; l++) {
                                sPuzzleInfo = m_alPuzInfo[p, n][l];

                                if(m_alPuzInfo[p,n][l].iPuzzleTileX >= iStartPosX && m_alPuzInfo[p, n][l].iPuzzleTileX < iStartPosX + 9 &&
								   m_alPuzInfo[p, n][l].iPuzzleTileY >= iStartPosY && m_alPuzInfo[p, n][l].iPuzzleTileY < iStartPosY + 9) {
									continue;
								}

				                bFoundPuzzle = false;

							}

							if (bFoundPuzzle) {
                                for (l = 0; l < m_alPuzInfo[p, n].Count; l++) {

                                    sPuzzleInfo = m_alPuzInfo[p, n][l];

                                    // Only entries whose tile has i4B_45 or i6B_45 equal to 1 are
                                    // counted, since those are the only layers the rotation loop
                                    // below can change.
                                    if (m_asTile[sPuzzleInfo.iPuzzleTileY, sPuzzleInfo.iPuzzleTileX].i4B_45 == 1 || m_asTile[sPuzzleInfo.iPuzzleTileY, sPuzzleInfo.iPuzzleTileX].i6B_45 == 1) {
                                        alPuzCntInfo[p]++;
                                            iPuzFoundTotCount+=1;                                            
                                    }
                                }
                            }
						}

					}
				
				}

                // Logs an error when the area holds no rotatable puzzle tile despite a nonzero
                // quota.
                if (iPuzFoundTotCount == 0) {
                    Debug.Log("에러!! 스테이지에 퍼즐 랜덤 세팅값이 없음");
                }

                // Gives each puzzle the floor of its proportional share. With a quota of 7 and
                // counts 3 and 2 (total 5), puzzle 0 gets 4 (4.2) and puzzle 1 gets 2 (2.8),
                // leaving 1 unassigned.
                for (n = 0; n < 50; n++) {
                    alLockPuzzleRootInfo[n] = (int)((float)iTotPuzCntInfo * (float)alPuzCntInfo[n] / (float)(iPuzFoundTotCount));

                }

                int     iTempPuzCntInfo = 0;

                for (l = 0; l < 50; l++) {
                    iTempPuzCntInfo += alLockPuzzleRootInfo[l];
                }
                
                // Hands out the remainder one at a time, round-robin from index 0 over puzzles
                // with a nonzero count. Setting l to -1 at the last index wraps the loop back to
                // 0. A positive total guarantees at least one such puzzle, so the loop ends. In
                // the example, puzzle 0 goes from 4 to 5 and the sum reaches 7.
                if(iTempPuzCntInfo < iTotPuzCntInfo && iPuzFoundTotCount > 0) {
                    for (l = 0; l < 50; l++) {
                        if (alPuzCntInfo[l] > 0) {
                            alLockPuzzleRootInfo[l]+=1;
                            iTempPuzCntInfo+=1;
                            if(iTempPuzCntInfo==iTotPuzCntInfo) {break;}
                        }
                        if (l==50-1) { l = -1; }
                    }
                }

                for (p = 0; p < 50; p++) {
                    if (alLockPuzzleRootInfo[p] <= 0) {
                        continue;
                    }

                    // Finds the highest root slot that holds entries, so random picks range over
                    // slots 0 to that slot.
                    iTempPuzCntInfo = 0;
                    for (n = 0; n < 16; n++) {
                        if(m_alPuzInfo[p,n].Count>0) {
                            
                            iTempPuzCntInfo = n;
                        }
                    }
                    // Resets the run counter before the loop. Every pass first asks
                    // BM_CheckWhileCnt, and a true result ends the loop even if quota remains.
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    while (true) {

                        if (BM_CheckWhileCnt()){break;}

                        // iPuzzleOrder and iPuzzleBlockDir are reused here as the random root slot
                        // and the entry index. Random.Range with ints excludes the maximum, hence
                        // the +1. The same tile may be picked again and rotated further.
                        iPuzzleOrder = UnityEngine.Random.Range(0, iTempPuzCntInfo+1);

                        iPuzzleBlockDir = UnityEngine.Random.Range(0, m_alPuzInfo[p, iPuzzleOrder].Count);

                        sPuzzleInfo = m_alPuzInfo[p, iPuzzleOrder][iPuzzleBlockDir];

                        iPuzzleTileX = sPuzzleInfo.iPuzzleTileX;
                        iPuzzleTileY = sPuzzleInfo.iPuzzleTileY;
                        bFoundPuzzle = false;

                         // Layer 4B is rotated only when its flag i4B_45 is 1. Codes of 211 and
                         // above are left alone.
                         if (m_asTile[iPuzzleTileY, iPuzzleTileX].i4B_45 == 1) {
                            
                            int     iPuzBlockIdx = m_asTile[iPuzzleTileY, iPuzzleTileX].i4B_123;

                            if (iPuzBlockIdx < 211) {

                                // Advances one rotation step. 201 and 202 swap,
                                // 203→206→205→204→203 cycle, and 207→210→209→208→207 cycle. Codes
                                // below 201 map to themselves, so the test that follows rejects
                                // them.
                                switch (iPuzBlockIdx) {
                                    case 201:
                                        iPuzBlockIdx = 202;
                                        break;
                                    case 202:
                                        iPuzBlockIdx = 201;
                                        break;
                                    case 203:
                                        iPuzBlockIdx = 206;
                                        break;
                                    case 204:
                                        iPuzBlockIdx = 203;
                                        break;
                                    case 205:
                                        iPuzBlockIdx = 204;
                                        break;
                                    case 206:
                                        iPuzBlockIdx = 205;
                                        break;
                                    case 207:
                                        iPuzBlockIdx = 210;
                                        break;
                                    case 208:
                                        iPuzBlockIdx = 207;
                                        break;
                                    case 209:
                                        iPuzBlockIdx = 208;
                                        break;
                                    case 210:
                                        iPuzBlockIdx = 209;
                                        break;

                                }

                                // Accepts the step only if it changes the code and does not land
                                // on iPuzzleImgDir + 200. For example, with image direction 3, a
                                // tile at 204 would step to 203 and is left unchanged, and the
                                // loop tries another pick. Only an accepted step uses up one unit
                                // of quota.
                                if (iPuzBlockIdx != m_asTile[iPuzzleTileY, iPuzzleTileX].i4B_123 && iPuzBlockIdx != sPuzzleInfo.iPuzzleImgDir + 200) {
                                    int iLayer = 2;

                                    alLockPuzzleRootInfo[p]--;
                                    bFoundPuzzle = true;
                                    m_asTile[iPuzzleTileY, iPuzzleTileX].i4B_123 = iPuzBlockIdx;

                                    // Zeroes layer 2's rotation first, then sets the angle for the
                                    // new code. 201, 203 and 207 stay at 0; 202, 204 and 208 get
                                    // -90; 205 and 209 get -180; 206 and 210 get -270 degrees
                                    // around z.
                                    m_v3SetValue.Set(0, 0, 0);
                                    m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

                                    switch (iPuzBlockIdx) {
                                        case 201:
                                            break;
                                        case 202:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 203:
                                            break;
                                        case 204:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 205:
                                            m_v3SetValue.Set(0, 0, -180);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 206:
                                            m_v3SetValue.Set(0, 0, -270);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 207:
                                            break;
                                        case 208:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 209:
                                            m_v3SetValue.Set(0, 0, -180);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 210:
                                            m_v3SetValue.Set(0, 0, -270);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;

                                    }

                                }

                            }

                        }

                        // Layer 6B on the same tile is stepped independently with the same table.
                        // It is changed even if the 4B step was rejected.
                        if (m_asTile[iPuzzleTileY, iPuzzleTileX].i6B_45 == 1) {

                            int     iPuzBlockIdx = m_asTile[iPuzzleTileY, iPuzzleTileX].i6B_123;

                            if (iPuzBlockIdx < 211) {

                                switch (iPuzBlockIdx) {
                                    case 201:
                                        iPuzBlockIdx = 202;
                                        break;
                                    case 202:
                                        iPuzBlockIdx = 201;
                                        break;
                                    case 203:
                                        iPuzBlockIdx = 206;
                                        break;
                                    case 204:
                                        iPuzBlockIdx = 203;
                                        break;
                                    case 205:
                                        iPuzBlockIdx = 204;
                                        break;
                                    case 206:
                                        iPuzBlockIdx = 205;
                                        break;
                                    case 207:
                                        iPuzBlockIdx = 210;
                                        break;
                                    case 208:
                                        iPuzBlockIdx = 207;
                                        break;
                                    case 209:
                                        iPuzBlockIdx = 208;
                                        break;
                                    case 210:
                                        iPuzBlockIdx = 209;
                                        break;

                                }

                                // Here the only test is that the code changes; the image direction
                                // is not checked. If 4B already used quota in this pass, no second
                                // unit is taken, so a tile rotated on both layers costs one unit.
                                if (iPuzBlockIdx != m_asTile[iPuzzleTileY, iPuzzleTileX].i6B_123) {
                                    if (bFoundPuzzle == false) {
                                        alLockPuzzleRootInfo[p]--;
                                    }
                                    int iLayer = 3;

                                    m_asTile[iPuzzleTileY, iPuzzleTileX].i6B_123 = iPuzBlockIdx;

                                    m_v3SetValue.Set(0, 0, 0);
                                    m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);

                                    switch (iPuzBlockIdx) {
                                        case 201:
                                            break;
                                        case 202:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 203:
                                            break;
                                        case 204:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 205:
                                            m_v3SetValue.Set(0, 0, -180);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 206:
                                            m_v3SetValue.Set(0, 0, -270);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 207:
                                            break;
                                        case 208:
                                            m_v3SetValue.Set(0, 0, -90);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 209:
                                            m_v3SetValue.Set(0, 0, -180);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;
                                        case 210:
                                            m_v3SetValue.Set(0, 0, -270);
                                            m_asBlockObj[iPuzzleTileY, iPuzzleTileX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                                            break;

                                    }

                                }

                            }

                        }

                        // Ends the puzzle's loop once its quota is used up.
                        if (alLockPuzzleRootInfo[p] <= 0) {
                            break;
                        }

                    }

				}

            }

        }

        // Caches the 12 milk animation frames, m_asprBlocks[257] to [268], only once while the
        // array is still null.
        if (m_bPuzzleMap == true && m_asprPuzzleMilkAni == null) {

			m_asprPuzzleMilkAni = new Sprite[12];

			for (j = 0; j < 12; j++) {
				m_asprPuzzleMilkAni[j] = m_asprBlocks[257 + j];
			}
        }
        //파이프 정보
        for(i=0;i< m_iMapSizeH;i++) {
            for (j=0;j< m_iMapSizeW;j++) {
                sTileInfo = m_asTile[i, j];

                // Records pipe ends keyed by pipe number. iD1_34 names the pipe whose entry is
                // here, with direction iD1_1, and iD1_56 names the pipe whose exit is here, with
                // direction iD1_2. Coordinates are stored only when the direction is positive. A
                // later tile with the same number overwrites earlier coordinates.
                if(sTileInfo.iD1_34>0 ) {
                    m_asPipeInfo[sTileInfo.iD1_34].iPipeIndex = sTileInfo.iD1_34;

                    if (sTileInfo.iD1_1>0) {
                        m_asPipeInfo[sTileInfo.iD1_34].iPipeInTileX = j;
                        m_asPipeInfo[sTileInfo.iD1_34].iPipeInTileY = i;
                        m_asPipeInfo[sTileInfo.iD1_34].iPipeInDir = sTileInfo.iD1_1;
                    }
                }

                if (sTileInfo.iD1_56 > 0) {
                    m_asPipeInfo[sTileInfo.iD1_56].iPipeIndex = sTileInfo.iD1_56;

                    if (sTileInfo.iD1_2 > 0) {
                        m_asPipeInfo[sTileInfo.iD1_56].iPipeOutTileX = j;
                        m_asPipeInfo[sTileInfo.iD1_56].iPipeOutTileY = i;
                        m_asPipeInfo[sTileInfo.iD1_56].iPipeOutDir = sTileInfo.iD1_2;
                    }
                }

            }
        }

        _sTileInfo sTile;

        // Runs only while m_bBoom is false, so BM_CoBoomAni is started at most once while the flag
        // stays set. The scan stops at the first tile with code 10.
        if (m_bBoom == false) {
            m_bBoom = false;
            for (k = 0; k < m_iMapSizeH; k++) {
                for (j = 0; j < m_iMapSizeW; j++) {
                    sTile = m_asTile[k, j];
                    if (sTile.i4B_123 == 10) {
                        m_bBoom = true;
                        break;
                    }
                }

                if (m_bBoom) {
                    break;
                }
            }

            if (m_bBoom) {
                StartCoroutine(BM_CoBoomAni());
            }
        }

        // 새장 새 애니메이션 (새장이 있는 맵)
        for (k = 0; k < m_iMapSizeH * m_iMapSizeW; k++) {
            // Walks the grid with one flat index. Row is k / width and column is k % width, so
            // with width 9, k = 20 is row 2, column 2. A single cage-bird tile is enough to start
            // the coroutine for this call.
            if (m_asTile[k / m_iMapSizeW, k % m_iMapSizeW].i2M_123 == (int)EBubbleExData.eCageBird) {
                StartCoroutine(BM_CoProcess_EscapeCageBird());
                break;
            }
        }

        //우유 정보
        for(i=0;i< m_lMugInfo.Count;i++) {
            // Destroys the mug sprite and its effect object from the previous list before the list
            // is cleared and rebuilt.
            sMugInfo = m_lMugInfo[i];
            Destroy(sMugInfo.goMugObj);
            Destroy(m_lMugInfo[i].goMugEfObj);
        }

        m_lMugInfo.Clear();

        for (k = 0; k < m_iMapSizeH; k++) {
            for (j = 0; j < m_iMapSizeW; j++) {
                sTile = m_asTile[k, j];
                // Mug codes are 17 to 20 on layer 4B. The milk index is the last digit of i4B_45.
                // The object is a fresh copy of m_goBlocks placed under trEtc, and its effect slot
                // starts empty.
                if (sTile.i4B_123 >= 17 && sTile.i4B_123 <= 20) {
                    sMugInfo.ix = j;
                    sMugInfo.iy = k;
                    sMugInfo.iMilkIndex = sTile.i4B_45 % 10;
                    sMugInfo.goMugObj = Instantiate(m_goBlocks);

                    sMugInfo.goMugObj.layer = (int)BM_eLayer.TILE;

                    sMugInfo.goMugObj.transform.parent = trEtc;

                    // Draw order rises row by row, then column by column. At row 2, column 3 it is
                    // BLOCK_SORTINGORDER_S + 100 + 3 + 12501. Rows stay ordered only while the map
                    // is narrower than 50 columns.
                    sMugInfo.goMugObj.GetComponent<SpriteRenderer>().sortingOrder = BLOCK_SORTINGORDER_S + k * 50 + j + 12500 + 1;

                    // Tile coordinates map to local space with x = column × TILE_SIZE and y = -row
                    // × TILE_SIZE, so rows go downward. The z value is 1.
                    m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 1);
                    sMugInfo.goMugObj.transform.localPosition = m_v3SetValue;
                    BM_SetEtcImg(0, sMugInfo.goMugObj, sMugInfo.iMilkIndex, sTile.i4B_123);
                    sMugInfo.goMugObj.gameObject.SetActive(true);

                    sMugInfo.goMugEfObj = null;

                    m_lMugInfo.Add(sMugInfo);
                }
            }
        }

        // 거울
        for (i = 0; i < m_lMirrorInfo.Count; i++) {
            // Destroys each old mirror effect before the list is cleared. Mirror tiles, codes 11
            // to 16 on layer 4B, are re-added through BM_Add2MirrorInfo.
            Destroy(m_lMirrorInfo[i].goMirrorActiveEf);
        }
        m_lMirrorInfo.Clear();

        for (k = 0; k < m_iMapSizeH; k++) {
            for (j = 0; j < m_iMapSizeW; j++) {
                sTile = m_asTile[k, j];
                if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) {
                    BM_Add2MirrorInfo(k, j);
                }
            }
        }

        if (m_lMirrorInfo.Count > 0) {
            StartCoroutine(BM_CoProcess_Mirror());
        }

        //화살표
        _sArrowInfo sArrowInfo;

        for (i = 0; i < m_lArrowInfo.Count; i++) {
            sArrowInfo = m_lArrowInfo[i];
            Destroy(sArrowInfo.goArrowObj);
            Destroy(m_lArrowInfo[i].goArrowObjShow);
        }

        m_lArrowInfo.Clear();

        for (k = 0; k < m_iMapSizeH; k++) {
            for (j = 0; j < m_iMapSizeW; j++) {
                sTile = m_asTile[k, j];
                // Arrow codes are 301 to 309 on layer 6B. Each entry starts at its own tile as
                // target, with no objects and an active count of 0.
                if (sTile.i6B_123 >= 301 && sTile.i6B_123 <= 309) {

                    //화살표
                    sArrowInfo.ix = j;
                    sArrowInfo.iy = k;

                    sArrowInfo.iTarx=j;
					sArrowInfo.iTary=k;

                    sArrowInfo.bStart = false;
                    sArrowInfo.goArrowObj = null;

                    sArrowInfo.trsArrow = null;

                    sArrowInfo.iArrowActiveCnt = 0;

                    sArrowInfo.goArrowObjShow = null;
                    
                    // Adds one list entry per direction the code fires. 301 to 304 give one
                    // direction each, 305 gives 1 and 2, and 306 gives 3 and 4. 307 gives 1 to 4,
                    // 308 gives 5 to 8, and 309 gives all eight, so one tile can produce up to
                    // eight entries sharing the same position.
                    switch (sTile.i6B_123) {
                        case 301:
                            sArrowInfo.iArrowDir = 1;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 302:
                            sArrowInfo.iArrowDir = 3;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 303:
                            sArrowInfo.iArrowDir = 2;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 304:
                            sArrowInfo.iArrowDir = 4;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 305:
                            sArrowInfo.iArrowDir = 1;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 2;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 306:
                            sArrowInfo.iArrowDir = 3;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 4;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 307:
                            sArrowInfo.iArrowDir = 1;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 2;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 3;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 4;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 308:
                            sArrowInfo.iArrowDir = 5;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 7;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 8;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 6;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;
                        case 309:
                            sArrowInfo.iArrowDir = 1;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 2;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 3;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 4;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 5;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 7;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 8;
                            m_lArrowInfo.Add(sArrowInfo);

                            sArrowInfo.iArrowDir = 6;
                            m_lArrowInfo.Add(sArrowInfo);
                            break;

                        default:
                            break;	
					}

	            }
            }
        }

        if (m_lArrowInfo.Count > 0) {
            StartCoroutine(BM_CoProcess_Arrow());
        }

        //화산초코
        for (i = 0; i < m_lVolcaChocoInfo.Count; i++) {
            sVolcaChocoInfo = m_lVolcaChocoInfo[i];
            // Old volcano entries own up to three step objects plus a fire array. Each non-null
            // object is destroyed before the list is cleared.
            if (sVolcaChocoInfo.goVolcaChocoSmokeObj != null) Destroy(sVolcaChocoInfo.goVolcaChocoSmokeObj);
			if (sVolcaChocoInfo.goVolcaChoco2StepObj != null) Destroy(sVolcaChocoInfo.goVolcaChoco2StepObj);
            if (sVolcaChocoInfo.goVolcaChoco3StepObj != null) Destroy(sVolcaChocoInfo.goVolcaChoco3StepObj);
           
		   for(k=0;k<m_lVolcaChocoInfo[i].agoVolcaChocoFireObj.Length;k++) {
				if(m_lVolcaChocoInfo[i].agoVolcaChocoFireObj[k] != null) Destroy(m_lVolcaChocoInfo[i].agoVolcaChocoFireObj[k]);
			}
		}

        m_lVolcaChocoInfo.Clear();
        // Volcano flags, timers and block step are reset so a map without volcanoes leaves the
        // coroutine state idle.
        m_bVolcanoChoco = false;

        m_iVolcanoChocoCheckShowTime = 0;
        m_iVolcanoChocoCheckShowTime2 = 0;
        m_iVolcanoChocoBlockStep = 1;

        for (k = 0; k < m_iMapSizeH; k++) {
            for (j = 0; j < m_iMapSizeW; j++) {
                sTile = m_asTile[k, j];
                if (sTile.i6B_123 >= 20 && sTile.i6B_123 <= 22) {

                    sVolcaChocoInfo.ix = j;
                    sVolcaChocoInfo.iy = k;

					// Codes 20, 21 and 22 give sizes 1, 2 and 3, the side length in tiles of the
					// volcano's square footprint.
					sVolcaChocoInfo.iVolcaChocoSize = 1+sTile.i6B_123-20;

                    sVolcaChocoInfo.iVolcaChocoStep = sTile.i6B_45;

					sVolcaChocoInfo.bColorAni = false;

                    // Picks a random smoke frame from 0 to 6, which selects sprite
                    // m_asprBlocks[279] to [285].
                    sVolcaChocoInfo.iVolcaChocoSmokeCnt = UnityEngine.Random.Range(0, 7);

					sVolcaChocoInfo.agoVolcaChocoFireObj = new GameObject[3];

                    sVolcaChocoInfo.goVolcaChocoSmokeObj = Instantiate(m_goBlocks);

					sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.parent = trEtc;

                    sVolcaChocoInfo.goVolcaChocoSmokeObj.layer = (int)BM_eLayer.TILE;

                    sVolcaChocoInfo.goVolcaChocoSmokeObj.GetComponent<SpriteRenderer>().sortingOrder = 0;
                    sVolcaChocoInfo.goVolcaChocoSmokeObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[279 + sVolcaChocoInfo.iVolcaChocoSmokeCnt];

                    m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 1);
                    sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;

                    Vector3     v3DefPos = sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localPosition;

					// Shifts the object toward the middle of the footprint. Size 3 moves one full
					// tile right and down, to the centre tile of the 3 by 3 block. Size 2 moves by
					// a fixed 37 units each way.
					switch(sVolcaChocoInfo.iVolcaChocoSize) {
						case 1:
							m_v3SetValue.Set(v3DefPos.x, v3DefPos.y, v3DefPos.z);
							break;
							
						case 2:
							m_v3SetValue.Set(v3DefPos.x + 37, v3DefPos.y - 37, v3DefPos.z);
							break;
							
						case 3:
							m_v3SetValue.Set(v3DefPos.x + TILE_SIZE, v3DefPos.y - TILE_SIZE, v3DefPos.z);
							break;
					}	

					sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;
					
					v3DefPos = sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localPosition;
					
					// Raises the smoke by 30 units per size step and scales it by the size. For
					// example, a size-3 volcano is lifted 90 units and drawn at triple scale.
					m_v3SetValue.Set(v3DefPos.x, v3DefPos.y + 30 * sVolcaChocoInfo.iVolcaChocoSize, v3DefPos.z);
					sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localPosition = m_v3SetValue;

					m_v3SetValue.Set(sVolcaChocoInfo.iVolcaChocoSize, sVolcaChocoInfo.iVolcaChocoSize, 1);
                    sVolcaChocoInfo.goVolcaChocoSmokeObj.transform.localScale = m_v3SetValue;

					sVolcaChocoInfo.goVolcaChoco2StepObj = Instantiate(m_goBlocks);

					sVolcaChocoInfo.goVolcaChoco2StepObj.transform.parent = trEtc;

                    sVolcaChocoInfo.goVolcaChoco2StepObj.layer = (int)BM_eLayer.TILE;

                    sVolcaChocoInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sortingOrder = -1;

                    // The second-step object shows sprite 286 only when the volcano's step is 1,
                    // and the third-step object below shows 287 only when the step is 2. Otherwise
                    // the sprite is null, and both draw behind the smoke at order -1.
                    if (sVolcaChocoInfo.iVolcaChocoStep != 1) {
                        sVolcaChocoInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = null;
                    }
                    else {
                        sVolcaChocoInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286 + sVolcaChocoInfo.iVolcaChocoStep - 1];

                    }

                    m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 1);
					sVolcaChocoInfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;
					
					// Both step objects are scaled to size/3, so a size-3 volcano is drawn at full
					// scale and a size-1 one at a third. The position is then reset with z = 0
					// before the same footprint offset is applied.
					m_v3SetValue.Set((float)sVolcaChocoInfo.iVolcaChocoSize/3f, (float)sVolcaChocoInfo.iVolcaChocoSize/3f, 1);
                    sVolcaChocoInfo.goVolcaChoco2StepObj.transform.localScale = m_v3SetValue;
					m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 0);
                    sVolcaChocoInfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;

					v3DefPos = sVolcaChocoInfo.goVolcaChoco2StepObj.transform.localPosition;
					
					switch(sVolcaChocoInfo.iVolcaChocoSize) {
						case 1:
							m_v3SetValue.Set(v3DefPos.x, v3DefPos.y, v3DefPos.z);
							break;
							
						case 2:
							m_v3SetValue.Set(v3DefPos.x + 37, v3DefPos.y - 37, v3DefPos.z);
							break;
							
						case 3:
							m_v3SetValue.Set(v3DefPos.x + TILE_SIZE, v3DefPos.y - TILE_SIZE, v3DefPos.z);
							break;
					}					
					sVolcaChocoInfo.goVolcaChoco2StepObj.transform.localPosition = m_v3SetValue;

					sVolcaChocoInfo.goVolcaChoco3StepObj = Instantiate(m_goBlocks);

					sVolcaChocoInfo.goVolcaChoco3StepObj.transform.parent = trEtc;

                    sVolcaChocoInfo.goVolcaChoco3StepObj.layer = (int)BM_eLayer.TILE;

                    sVolcaChocoInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sortingOrder = -1;

                    if (sVolcaChocoInfo.iVolcaChocoStep != 2) {
                        sVolcaChocoInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = null;
                    }
                    else {
                        sVolcaChocoInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286 + sVolcaChocoInfo.iVolcaChocoStep - 1];

                    }

                    m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 1);
					sVolcaChocoInfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;
					
					m_v3SetValue.Set((float)sVolcaChocoInfo.iVolcaChocoSize/3.0f, (float)sVolcaChocoInfo.iVolcaChocoSize/3.0f, 1);
                    sVolcaChocoInfo.goVolcaChoco3StepObj.transform.localScale = m_v3SetValue;

					m_v3SetValue.Set(j * TILE_SIZE, -k * TILE_SIZE, 0);
                    sVolcaChocoInfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;

					v3DefPos = sVolcaChocoInfo.goVolcaChoco3StepObj.transform.localPosition;
					
					switch (sVolcaChocoInfo.iVolcaChocoSize) {
						case 1:
							m_v3SetValue.Set(v3DefPos.x, v3DefPos.y, v3DefPos.z);
							break;
							
						case 2:
							m_v3SetValue.Set(v3DefPos.x + 37, v3DefPos.y - 37, v3DefPos.z);
							break;
							
						case 3:
							m_v3SetValue.Set(v3DefPos.x + TILE_SIZE, v3DefPos.y - TILE_SIZE, v3DefPos.z);
							break;
					}
					sVolcaChocoInfo.goVolcaChoco3StepObj.transform.localPosition = m_v3SetValue;

                    m_lVolcaChocoInfo.Add(sVolcaChocoInfo);

                }
            }
        }
        
        if (m_lVolcaChocoInfo.Count > 0) {
			for(i=0;i<m_lVolcaChocoInfo.Count;i++) {
				int		iSize = m_lVolcaChocoInfo[i].iVolcaChocoSize;
				int		ix = m_lVolcaChocoInfo[i].ix;
				int		iy = m_lVolcaChocoInfo[i].iy;
				
				// Runs after the scan, so footprint tiles stamped here are not picked up as extra
				// volcanoes in this call. Every tile of the size-by-size block down and right of
				// the anchor is handled, which assumes the block fits inside the map.
				if(iSize > 1) {
					for(k=0;k<iSize;k++) {
						for(j=0;j<iSize;j++) {
							n = ix + j;
							p = iy + k;
							
                            // Stamps the volcano code onto each footprint tile (size 2 gives 21)
                            // and hides that tile's layer 4 object by default.
                            m_asTile[p, n].i6B_123 = iSize + 19;

							int		iLayer = 4;
							
							m_asBlockObj[p, n].atrLayer[iLayer].gameObject.SetActive(false);

							// Layer 4 is reset to scale 1, its grid position and zero rotation,
							// and shown again, only on open or i1W_5 tiles. Spawn, moving-milk and
							// pipe-image tiles are excluded, as are tiles with iD4_7 or iD4_8
							// equal to 1.
							if(BM_IsBlockTile(p,n) == false || m_asTile[p,n].i1W_5==1 ) {
								
								if(BM_IsSpawnFromTile(p,n) == false && BM_IsMovingMilkTile(p,n) == false && BM_IsPipeImgTile(p,n) == false &&
									m_asTile[p,n].iD4_7!=1 && m_asTile[p,n].iD4_8!=1){
                                    
                                    m_v3SetValue.Set(1, 1, 1);
                                    m_asBlockObj[p, n].atrLayer[iLayer].localScale = m_v3SetValue;
                                    
                                    m_v3SetValue.Set(n * TILE_SIZE, -p * TILE_SIZE, 0);
                                    m_asBlockObj[p, n].atrLayer[iLayer].localPosition = m_v3SetValue;
                                    m_v3SetValue.Set(0, 0, 0);
                                    m_asBlockObj[p, n].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
									m_asBlockObj[p,n].atrLayer[iLayer].gameObject.SetActive(true);
								}
							}
						}
					}
				}

			}

            // The block step is the tens part of iNum5, so 35 gives 3. A result of 0, as from 7,
            // is raised to 1.
            m_iVolcanoChocoBlockStep = m_sGameManager.iNum5 / 10;
            if(m_iVolcanoChocoBlockStep==0) {
                m_iVolcanoChocoBlockStep = 1;
            }

            m_bVolcanoChoco = true;

            StartCoroutine(BM_CoProcess_VolcaChoco());
		}
    }
}
