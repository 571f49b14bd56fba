public partial class BM_cGameController : MonoSingleton<BM_cGameController> {
    /// <summary>
    /// 스테이지 타일 데이터 초기화, 로드 및 블럭오브젝트 기본값 세팅
    /// </summary>
    void BM_SettingMapData() {
        // Builds the stage's block visuals in three passes. The first resets and loads the tile
        // data, and the second resets layers 0 to 3 of every block object. The third chooses
        // sprites, transforms and visibility layer by layer from each tile's fields: layer 0 box
        // floor, 1 monster tile, 2 stone puzzle object, 3 cooking objects, and layer 4, which is
        // only placed and shown or hidden here. iRotationType is only the per-layer multiplier for
        // sorting order, not a rotation.
        int iRotationType;
        // Rows (j, up to m_iMapSizeH) are the outer loop and columns (i, up to m_iMapSizeW) the
        // inner one, matching the [row, column] indexing of m_asTile and m_asBlockObj used
        // everywhere in this method.
        for (int j = 0; j < m_iMapSizeH; j++) {
            for (int i = 0; i < m_iMapSizeW; i++) {
                // Every tile is reset first, because BM_LoadMapData writes into this same m_asTile
                // array by reference, so the reset has to come before the load.
                MonoSingleton<BM_cAppController>.Instance.BM_Init_TileData(ref m_asTile[j, i]);
            }
        }
        // The stage is chosen by m_iIngameStageNum. Every later step reads only m_asTile, so this
        // call must finish before any layer is given a sprite.
        MonoSingleton<BM_cAppController>.Instance.BM_LoadMapData(ref m_asTile, m_iIngameStageNum);
        // The second pass works per block object and does not look at the loaded tile data; it
        // only puts every layer back into a known starting state.
        for (int j = 0; j < m_iMapSizeH; j++) {
            for (int i = 0; i < m_iMapSizeW; i++) {
                // Only layers 0 to 3 are reset in this loop. Layer 4 is given its transform later,
                // and only when it is shown.
                for (int k = 0; k < 4; k++) {
                    // Passing null makes each of these four layers start with no sprite, so a
                    // layer that the third pass leaves untouched shows nothing.
                    BM_SetBlockImg(j, i, k, null);
                    // m_v3SetValue is one shared scratch vector reused by every Set call in this
                    // method, so each use sets all three components immediately before it is
                    // assigned.
                    m_v3SetValue.Set(0, 0, 0);
                    m_asBlockObj[j, i].atrLayer[k].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue);
                    // Tiles sit on a grid of TILE_SIZE with rows going down the negative y axis:
                    // row 1, column 2 is placed at (2 * TILE_SIZE, -TILE_SIZE, 0).
                    m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                    m_asBlockObj[j, i].atrLayer[k].localPosition = m_v3SetValue;
                    m_v3SetValue.Set(1f, 1f, 1f);
                    m_asBlockObj[j, i].atrLayer[k].localScale = m_v3SetValue;
                    // iRotationType steps by 2 per layer (0, 2, 4, 6), which puts each layer in a
                    // band 2 * 50 * 50 = 5000 sorting orders above the one before. The default
                    // branch is not reached while k stays below 4.
                    switch (k) {
                        case 0: iRotationType = 0; break;
                        case 1: iRotationType = 2; break;
                        case 2: iRotationType = 4; break;
                        case 3: iRotationType = 6; break;
                        default: iRotationType = 0; break;
                    }
                    // Example: layer 1 at row 2, column 3 gets BLOCK_SORTINGORDER_S + 100 + 3 +
                    // 5000 = BLOCK_SORTINGORDER_S + 5103. Inside a layer, larger rows draw over
                    // smaller ones and larger columns over smaller ones. The row-and-column part
                    // stays distinct per tile only while the map width is under 50.
                    m_asBlockObj[j, i].asprrdrLayer[k].sortingOrder = BLOCK_SORTINGORDER_S + (j * 50) + i + (iRotationType * 50 * 50);
                }
                // The block root of every tile is left inactive, and nothing later in this method
                // activates goBlock again.
                m_asBlockObj[j, i].goBlock.SetActive(false);
            }
        }
        // These locals are declared outside the loops, so their values carry over from one tile
        // and layer to the next. iPosAdd is reused in layer 3 as a size step.
        _sTileInfo sTileData;
        int iBlockImgIdx = 0;
        int iLayerIdx = 0;
        int iPosAdd = 0;
        for (int j = 0; j < m_iMapSizeH; j++) {
            for (int i = 0; i < m_iMapSizeW; i++) {
                sTileData = m_asTile[j, i];
                // A tile whose listed fields are all zero counts as empty: all five layers and the
                // block root are hidden, and the rest of the layer work is skipped for that tile.
                if (
                    sTileData.i1W_1 == 0 && sTileData.i1W_2 == 0 && sTileData.i1W_34 == 0 && sTileData.i1W_5 == 0
                    && sTileData.i1W_6 == 0 && sTileData.i1W_7 == 0 && sTileData.i1W_8 == 0 && sTileData.i2M_123 == 0
                    && sTileData.i2M_4 == 0 && sTileData.i2M_5 == 0 && sTileData.i2M_6 == 0 && sTileData.i2M_7 == 0
                    && sTileData.i2M_8 == 0 && sTileData.i3K_1 == 0 && sTileData.i3K_2 == 0 && sTileData.i3K_3 == 0
                    && sTileData.i3K_4 == 0 && sTileData.i3K_5 == 0 && sTileData.i3K_6 == 0 && sTileData.i3K_7 == 0
                    && sTileData.i3K_8 == 0 && sTileData.i4B_123 == 0 && sTileData.i4B_45 == 0 && sTileData.i4B_6 == 0
                    && sTileData.i4B_7 == 0 && sTileData.i4B_8 == 0 && sTileData.i5C_123 == 0 && sTileData.i5C_45 == 0
                    && sTileData.i5C_6 == 0 && sTileData.i5C_7 == 0 && sTileData.i5C_8 == 0 && sTileData.i6B_123 == 0
                    && sTileData.i6B_45 == 0 && sTileData.i6B_6 == 0 && sTileData.i6B_7 == 0 && sTileData.i6B_8 == 0
                    && sTileData.i7E_1 == 0 && sTileData.i7E_2 == 0 && sTileData.i7E_3 == 0 && sTileData.i7E_4 == 0
                    && sTileData.i7E_5 == 0 && sTileData.i7E_6 == 0 && sTileData.i7E_7 == 0 && sTileData.i7E_8 == 0
                    && sTileData.iD0_1 == 0 && sTileData.iD0_2 == 0 && sTileData.iD0_3 == 0 && sTileData.iD0_4 == 0
                    && sTileData.iD0_5 == 0 && sTileData.iD0_6 == 0 && sTileData.iD0_78 == 0 && sTileData.iD1_1 == 0
                    && sTileData.iD1_2 == 0 && sTileData.iD1_34 == 0 && sTileData.iD1_56 == 0 && sTileData.iD1_78 == 0
                    && sTileData.iD2_12 == 0 && sTileData.iD2_34 == 0 && sTileData.iD2_56 == 0 && sTileData.iD2_78 == 0
                    && sTileData.iD3_12 == 0 && sTileData.iD3_34 == 0 && sTileData.iD3_56 == 0 && sTileData.iD3_7 == 0
                    && sTileData.iD3_8 == 0 && sTileData.iD4_12 == 0 && sTileData.iD4_34 == 0 && sTileData.iD4_56 == 0
                    && sTileData.iD4_7 == 0 && sTileData.iD4_8 == 0 && sTileData.iD5_12 == 0 && sTileData.iD5_34 == 0
                    && sTileData.iD5_56 == 0 && sTileData.iD5_7 == 0 && sTileData.iD5_8 == 0
                    ) {
                    // Unlike the reset pass, this loop also covers layer 4.
                    for (int k = 0; k < 5; k++) {
                        m_asBlockObj[j, i].atrLayer[k].gameObject.SetActive(false);
                    }
                    m_asBlockObj[j, i].goBlock.SetActive(false);
                    continue;
                }
                // Layer 0 first. A box tile whose i1W_5 is not 1 hides its floor; every other tile
                // gets an ice, dark or light floor sprite.
                iLayerIdx = 0;
                //블럭
                if (BM_IsBlockTile(j, i) == true && sTileData.i1W_5 != 1) {
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(false);
                } else {
                    // The ice sprite needs both iD4_12 above zero and iD4_8 equal to 1, and it
                    // takes precedence over the checkerboard.
                    if (sTileData.iD4_12 > 0 && sTileData.iD4_8 == 1) {
                        iBlockImgIdx = 207;//타일_얼음_1 _207
                    } else if ((j + i) % 2 > 0) {
                        iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_42;// 블럭_어두운상자_42
                    } else {
                        iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_43;// 블럭_밝은상자_43
                    }
                    BM_SetBlockImg(j, i, iLayerIdx, m_asprBlocks[iBlockImgIdx]);
                    // The transform is written again after the sprite, using the same values as
                    // the reset pass: scale 1, grid position and zero rotation.
                    m_v3SetValue.Set(1f, 1f, 1f);
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                    m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                    m_v3SetValue.Set(0, 0, 0);
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue);
                }
                iLayerIdx = 1;
                //몬스터 타일
                if (sTileData.i2M_123 <= 0) {
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(false);
                }

                iLayerIdx = 2;
                //스톤 퍼즐 오브젝트
                if (sTileData.i4B_123 > 0) {
                    if (sTileData.i4B_123 >= 401 && sTileData.i4B_123 <= 415) {
                        // The lookup is called with 0 for the column (X) and with 1 for the row
                        // (Y). No sprite is assigned to this layer for these values.
                        BM_GetCenPosStonePuzObj(sTileData.i4B_123, j, i, 0);
                        BM_GetCenPosStonePuzObj(sTileData.i4B_123, j, i, 1);
                    } else if (sTileData.i4B_123 < 4 || sTileData.i4B_123 > 6) {
                        // iPosAdd is cleared for each object, so only values 1 to 3 set it to -3.
                        // This lowers the sprite by 3 units in the position written after the
                        // switch.
                        iPosAdd = 0;
                        // Rotated variants turn the same sprite by -90, -180 or -270 degrees about
                        // Z. Cases without a rotation keep the zero rotation from the reset pass,
                        // because the rotation is not written again after the switch.
                        switch (sTileData.i4B_123) {
                            case 1: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_1; iPosAdd = -3; break;// 그린 오브젝트_1
                            case 2: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_2; iPosAdd = -3; break;// 로즈 오브젝트_2
                            case 3: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_3; iPosAdd = -3; break;// 화이트 오브젝트_3
                            case 10: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_9; break;// 주석_9
                            case 201: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_21; break;// 화살표 오브젝트 1_21
                            case 202: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_21; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 1_21
                            case 203: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_22; break;// 화살표 오브젝트 2_22
                            case 204: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_22; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 2_22
                            case 205: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_22; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 2_22
                            case 206: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_22; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 2_22
                            case 207: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_23; break;// 화살표 오브젝트 3_23
                            case 208: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_23; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 3_23
                            case 209: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_23; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 3_23
                            case 210: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_23; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 화살표 오브젝트 3_23
                            case 211: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_24; break;// 던지기_24
                            case 212: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_25; break;// 풍향계_25
                            case 7: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_8; break;// 통나무_8
                            case 11: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_10; break;// 매화_10
                            case 12: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_11; break;// 대나무_11
                            case 13: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_12; break;// 소나무_12
                            case 14: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_13; break;// 국화_13
                            case 15: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_14; break;// 사금파리 그런_14
                            case 16: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_15; break;// 사금파리 블루_15
                            case 17:
                            case 18:
                            case 19:
                            case 20: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_16; break;// 무대장치 빨강_16
                            case 21: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_274; break;// 돌판_274
                            case 22: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_275; break;// 묘비_275
                            case 23: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_276; break;// 칠판_276
                            case 24: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_277; break;// 물뿌리개_277
                            case 25: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_278; break;// 벤치_278
                            case 101: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_17; break;// 몬스터요리 그린_17
                            case 102: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_17; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 그린_17
                            case 103: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; break;// 몬스터요리 로즈_18
                            case 104: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 로즈_18
                            case 105: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 로즈_18
                            case 106: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 로즈_18
                            case 107: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; break;// 몬스터요리 화이트_19
                            case 108: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 화이트_19
                            case 109: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 화이트_19
                            case 110: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue); break;// 몬스터요리 화이트_19
                            case 111: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_20; break;// 몬스터요리 주석_20
                            default: break;
                        }
                        // Example: value 2 uses BLOCK_IMG_2 and ends up at (i * TILE_SIZE, -j *
                        // TILE_SIZE - 3, 0) with scale 1.
                        BM_SetBlockImg(j, i, iLayerIdx, m_asprBlocks[iBlockImgIdx]);
                        m_v3SetValue.Set(1f, 1f, 1f);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                        m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE + iPosAdd, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                    }
                } else {
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(false);
                }

                iLayerIdx = 3;
                //몬스터요리 타일
                if (sTileData.i6B_123 > 0) {
                    if (sTileData.i6B_123 <= 6) {
                        // Example: value 1 gives index 26 and value 6 gives 31.
                        iBlockImgIdx = 26 + sTileData.i6B_123 - 1;//몬스터요리_01-06
                        BM_SetBlockImg(j, i, iLayerIdx, m_asprBlocks[iBlockImgIdx]);
                        m_v3SetValue.Set(1f, 1f, 1f);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                        m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                        m_v3SetValue.Set(0, 0, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue);
                    } else {
                        // Scale and position are set before the switch so that the cases for 20 to
                        // 23 can override them afterwards.
                        m_v3SetValue.Set(1f, 1f, 1f);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                        m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                        // Rotated values follow the same -90/-180/-270 scheme as layer 2.
                        // Unrotated ones keep the zero rotation from the reset pass.
                        switch (sTileData.i6B_123) {
                            case 7: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_32; break;// 완성요리_32
                            case 11: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_186; break;// 완성요리11_186
                            case 12: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_187; break;// 완성요리12_187
                            case 13: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_188; break;// 완성요리13_188
                            case 14: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_189; break;// 완성요리14_189
                            case 15: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_190; break;// 완성요리15_190
                            case 16: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_191; break;// 완성요리16_191
                            case 20:// 밀크소스_273
                            case 21:
                            case 22:
                                iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_273;
                                // The size step runs from 1 to 3. Value 20 gives step 1 and scale
                                // 1/3, 21 gives step 2 and scale 2/3, and 22 gives step 3 and full
                                // scale. The z scale stays 1.
                                iPosAdd = sTileData.i6B_123 - 19;
                                m_v3SetValue.Set((iPosAdd / 3f), (iPosAdd / 3f), 1f);
                                m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                                m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                                m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                                // This reads back the position that was just set, so the offsets
                                // below are measured from the tile's own grid origin.
                                UnityEngine.Vector3 v3Pos = m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition;
                                // Step 1 stays on the tile origin, step 2 moves 37 units right and
                                // 37 down, and step 3 moves one whole tile right and one down.
                                switch (iPosAdd) {
                                    case 1:
                                        m_v3SetValue.Set(v3Pos.x, v3Pos.y, v3Pos.z);
                                        break;
                                    case 2:
                                        m_v3SetValue.Set(v3Pos.x + 37f, v3Pos.y - 37f, v3Pos.z);
                                        break;
                                    case 3:
                                        m_v3SetValue.Set(v3Pos.x + TILE_SIZE, v3Pos.y - TILE_SIZE, v3Pos.z);
                                        break;
                                }
                                m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                                m_v3SetValue.Set(0, 0, 0);
                                m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue);
                                break;
                            case 23:
                                iBlockImgIdx = 295;//타일_요리도구_295
                                // This sprite is drawn 37 units below the tile position, and its
                                // scale stays at the 1 set before the switch.
                                m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE - 37, 0);
                                m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                                break;
                            case 24: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_312; break;// 타일_물병1_312
                            case 25: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_313; break;// 타일_물병1_313
                            case 26: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_314; break;// 타일_물병1_314
                            case 27: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_315; break;// 타일_물병1_315
                            case 28: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_316; break;// 포장_기계_덮개 _316
                            case 101: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_17; break;// 몬스터요리 그린_17
                            case 102: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_17; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 몬스터요리 그린_17
                            case 103: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; break;// 몬스터요리 로즈_18
                            case 104: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 몬스터요리 로즈_18
                            case 105: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180 * -1)); break;// 몬스터요리 로즈_18
                            case 106: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_18; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 270 * -1)); break;// 몬스터요리 로즈_18
                            case 107: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; break;// 몬스터요리 화이트_19
                            case 108: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 몬스터요리 화이트_19
                            case 109: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180 * -1)); break;// 몬스터요리 화이트_19
                            case 110: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_19; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 270 * -1)); break;// 몬스터요리 화이트_19
                            case 111: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_20; break;// 몬스터요리 주석_20
                            case 201: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_33; break;// 로프 1_33
                            case 202: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_33; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 로프 1_33
                            case 203: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_34; break;// 로프 2_34
                            case 204: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_34; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 로프 2_34
                            case 205: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_34; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180 * -1)); break;// 로프 2_34
                            case 206: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_34; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 270 * -1)); break;// 로프 2_34
                            case 207: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_35; break;// 로프 3_35
                            case 208: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_35; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 로프 3_35
                            case 209: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_35; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180 * -1)); break;// 로프 3_35
                            case 210: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_35; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 270 * -1)); break;// 로프 3_35
                            case 211: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_36; break;// 로프 4_36
                            case 301: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_37; break;// 화이어바 1_37
                            case 302: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_37; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 화이어바 1_37
                            case 303: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_37; m_v3SetValue.Set(0, 0, 180 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180 * -1)); break;// 화이어바 1_37
                            case 304: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_37; m_v3SetValue.Set(0, 0, 270 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 270 * -1)); break;// 화이어바 1_37
                            case 305: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_38; break;// 화이어바 2_38
                            case 306: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_38; m_v3SetValue.Set(0, 0, 90 * -1); m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 90 * -1)); break;// 화이어바 2_38
                            case 307: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_39; break;// 화이어바 3_39
                            case 308: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_40; break;// 화이어바 4_40
                            case 309: iBlockImgIdx = (int)BM_eBlockType.BLOCK_IMG_41; break;// 화이어바 원점_41
                            default: break;
                        }
                        // Values 301 to 309 replace the per-tile sorting order from the reset pass
                        // with the fixed value -2499. All of these sprites therefore share one
                        // order, whatever their row, column or layer band.
                        if (sTileData.i6B_123 >= 301 && sTileData.i6B_123 <= 309) {
                            m_asBlockObj[j, i].asprrdrLayer[iLayerIdx].sortingOrder = -2499;
                        }
                        // A single sprite assignment after the switch covers every value above 6.
                        BM_SetBlockImg(j, i, iLayerIdx, m_asprBlocks[iBlockImgIdx]);
                    }
                } else {
                    m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(false);
                }

                // Layer 4 is hidden first and switched back on only when all the conditions below
                // hold. This method sets its transform and activation but never its sprite.
                iLayerIdx = 4;
                m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(false);
                // The outer test matches the layer 0 rule: box tiles are skipped unless i1W_5 is
                // 1.
                if (BM_IsBlockTile(j, i) == false || sTileData.i1W_5 == 1) {
                    // Spawn tiles, moving-milk tiles, pipe tiles and tiles with iD4_7 or iD4_8
                    // equal to 1 all keep layer 4 hidden.
                    if (
                        BM_IsSpawnFromTile(j, i) == false
                        && BM_IsMovingMilkTile(j, i) == false
                        && BM_IsPipeImgTile(j, i) == false
                        && sTileData.iD4_7 != 1
                        && sTileData.iD4_8 != 1
                        ) {
                        m_v3SetValue.Set(1f, 1f, 1f);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localScale = m_v3SetValue;
                        m_v3SetValue.Set(i * TILE_SIZE, -j * TILE_SIZE, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localPosition = m_v3SetValue;
                        m_v3SetValue.Set(0, 0, 0);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].localRotation = UnityEngine.Quaternion.Euler(m_v3SetValue);
                        m_asBlockObj[j, i].atrLayer[iLayerIdx].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 두 타일이 같은 스톤 퍼즐 블럭에 속하는지 확인하는 함수
    /// </summary>
    public bool BM_CheckStonePuzTileData(int iTileY1, int iTileX1, int iTileY2, int iTileX2) {
        // Two tiles belong to the same stone puzzle piece when they share both i4B_123 and iD0_78.
        // Only the second tile is range-checked, so callers must pass a first tile that is inside
        // the map. A second tile off the map returns false, which stops the centre search at the
        // map edge without indexing outside the array.
        if (!BM_IsInMap(iTileY2, iTileX2)) {
            return false;
        }
        _sTileInfo sTileData1 = m_asTile[iTileY1, iTileX1];
        _sTileInfo sTileData2 = m_asTile[iTileY2, iTileX2];
        // Example: two neighbouring tiles that both hold 404 but differ in iD0_78 count as
        // separate pieces, so two copies of one shape placed side by side are kept apart.
        if (sTileData1.i4B_123 == sTileData2.i4B_123 && sTileData1.iD0_78 == sTileData2.iD0_78) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// 스톤 퍼즐 블럭들의 클릭한 타일 좌표 기준으로 중앙 블럭이 찾는 함수
    /// </summary>
    public int BM_GetCenPosStonePuzObj(int iValue, int iTileY, int iTileX, int PosIdx) {
        // Walks from the given tile toward one anchor tile of a multi-tile stone puzzle piece,
        // testing neighbours with BM_CheckStonePuzTileData. Each shape value from 401 to 415 has
        // its own search. The coordinates are updated in place, so every later check starts from
        // the tile already reached. Value 401, and any value not listed, returns the given tile
        // unchanged.
        switch (iValue) {
            case 401:break;
            case 402:
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) ) {
                    iTileY--;
                }
                break;
            case 403:
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) ) {
                    iTileX--;
                }
                break;
            case 404:
                // The up and up-left pair is tried first and moves diagonally up-left. The left
                // and down pair moves left only if the first pair fails, so at most one move is
                // made.
                if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX - 1 ) ) == true ) {
                    iTileY--;
                    iTileX--;
                } else if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX ) ) == true ) {
                    iTileX--;
                }
                break;
            case 405:
                // Three candidate moves are tried in order (right, down, then diagonal
                // down-right), and the first one that matches is the only one taken.
                if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX + 1 ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX + 1 ) ) == true ) {
                    iTileX++;
                } else if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX - 1 ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX ) ) == true ) {
                    iTileY++;
                } else if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX + 1 ) == true ) {
                    iTileX++;
                    iTileY++;
                }
                break;
            case 406:
                if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX + 1 ) ) == true ) {
                    iTileY--;
                } else if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX - 1 ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) ) == true ) {
                    iTileY--;
                    iTileX--;
                }
                break;
            case 407:
                if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX + 1 ) ) == true ) {
                    iTileY--;
                } else if ((BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) && BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX - 1 ) ) == true ) {
                    iTileX--;
                }
                break;
            case 408:
                // Two independent steps, up and then left, so the result can move one tile in each
                // direction or in neither.
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                break;
            case 409:
            case 410:
            case 411:
                // Up to two steps up, then up to two steps left, as far as the piece extends.
                // Example: from (5,5), with (4,5) and (3,5) matching, y becomes 3; then with (3,4)
                // and (3,3) matching, x becomes 3, giving (3,3).
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                break;
            case 412:
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                break;
            case 413:
                // The same two-by-two walk, but downward and to the right, so this shape ends on
                // its lowest, rightmost matching tile.
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX ) == true ) {
                    iTileY++;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY + 1, iTileX ) == true ) {
                    iTileY++;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX + 1 ) == true ) {
                    iTileX++;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX + 1 ) == true ) {
                    iTileX++;
                }
                break;
            case 414:
                // The order is reversed here: the left steps come first, and the upward checks are
                // made from the column already reached.
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                break;
            case 415:
                // This runs the same up-then-left search as 409 to 411.
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY - 1, iTileX ) == true ) {
                    iTileY--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                if (BM_CheckStonePuzTileData( iTileY, iTileX, iTileY, iTileX - 1 ) == true ) {
                    iTileX--;
                }
                break;

        }
        // PosIdx 0 returns the column (X) and any other value returns the row (Y), so a caller
        // that needs both coordinates calls this twice.
        return (PosIdx == 0) ? iTileX : iTileY;
    }


    /// <summary>
    /// 기타 블럭 이미지 셋팅 함수
    /// </summary>
    /// <param name="iType">기타 블럭 종류( 0 : 안개, 1 : 이미지 제거 )</param>
    int BM_SetEtcImg(int iType, UnityEngine.GameObject goObj, int iValue1, int iValue2) {
        // Picks a sprite for goObj's SpriteRenderer according to iType. An iType other than 0 or 1
        // changes nothing.
        int iRetIdx = 0;
        int idx2 = 0;
        switch (iType) {
            case 0://안개
                // The offset is counted from 17 and clamped only from above: iValue2 = 18 gives
                // BLOCK_IMG_317 + 1, and any value of 20 or more gives BLOCK_IMG_317 + 2.
                idx2 = iValue2 - 17;
                if (idx2 >= 3) {
                    idx2 = 2;
                }
                goObj.GetComponent<UnityEngine.SpriteRenderer>().sprite = m_asprBlocks[((int)BM_eBlockType.BLOCK_IMG_317 + idx2)];
                break;
            case 1://귀속 그림자 제거
                // Clearing the sprite removes the image, while goObj itself is left active.
                goObj.GetComponent<UnityEngine.SpriteRenderer>().sprite = null;
                break;
        }
        return iRetIdx;
    }
}
