/*
 * Prepares a level's map visuals and spawn data inside the game controller. Cookie spawn chances
 * are split evenly over the colours switched on in a decimal-digit code and copied to every tile
 * that carries a spawn slot. The map's border is drawn by checking each qualifying tile's eight
 * neighbours and taking outline and shadow pieces from the m_opMapOutline pool; m_lMapOutLine
 * records every piece so it can be returned before a redraw. Duck entries in m_asDuckInfo are
 * placed as scaled sprites over square tile footprints, and each entry's bSetting flag ensures it
 * is placed only once. The shared scratch vector m_v3SetValue carries scale, position and rotation
 * from one step to the next.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    private void BM_SettingCookieSpawnRatio()
    {
        // Reads one decimal digit of iCookieSpawn per colour, counts the non-zero digits, gives
        // each enabled colour an equal share of 100, and writes the shares into m_sSpawnRatio for
        // each tile with i1W_34 > 0.
        int i1I=0, i1C=0, k=0;
        int iPer=0, iPerSum=0, iMinus=0, iPos=0;

        _sTileInfo sTileInfo;
        // One more slot than m_iCookieColorCnt, so k runs from 0 to m_iCookieColorCnt inclusive,
        // one digit per slot.
        int iColorCnt = m_iCookieColorCnt+1;
        int[] iColorPer = new int[iColorCnt];
        int[] iColorPos = new int[iColorCnt];
        i1I = 1;
        _sGameManager mapInfo = m_sGameManager;

        // 색깔별로 쿠키 스폰 위치..
        m_iSpawnRatioMax = 0;
        for (k=0; k<iColorCnt; k++)
        {
            // i1I is 1, 10, 100, ..., so slot k gets the k-th digit counted from the right. For
            // iCookieSpawn = 1011 and four slots the digits are 1, 1, 0, 1, which enables three
            // colours.
            iColorPer[k] = (mapInfo.iCookieSpawn % (i1I*10)) / i1I;

            if (iColorPer[k] > 0)
            {
                m_iSpawnRatioMax++; 
            }
            i1I *= 10;
        }

        // With no digit set there is nothing to share, and returning here also avoids dividing by
        // zero below.
        if (m_iSpawnRatioMax == 0) return;

        // 쿠키 스폰 비율..

        iPer = 100 / m_iSpawnRatioMax;
        iPerSum = 0;
        
        for (k = 0; k < iColorCnt; k++)
        {
            if (iColorPer[k] > 0)
            {
                iColorPer[k] = iPer;
                iPerSum += iPer;
            }
        }
        // The shortfall is always smaller than the colour count, so adding one to each enabled
        // colour in turn, starting from slot 0, covers it. In the three-colour example the first
        // enabled colour becomes 34, giving 34, 33, 33.
        if (iPerSum < 100)
        {
			iMinus = 100 - iPerSum;
			
            for (k = 0; k < iColorCnt; k++)
            {
                if (iColorPer[k] > 0)
                {
                    iColorPer[k] += 1;
                    iMinus--; 
                    
                    if (iMinus <= 0)
                    {
						break;
                    }
                }
            }
        }

		for(i1C=0;i1C<m_iMapSizeH;i1C++)
		{
			for(i1I=0;i1I<m_iMapSizeW;i1I++)
			{
				sTileInfo = m_asTile[i1C,i1I];
				
				if( sTileInfo.i1W_34 > 0 )
				{
					// i1W_34 is stored 1-based. Its value picks the row of aiRatio, so tiles with
					// the same value share one row, and each write overwrites that row with the
					// same shares.
					iPos = sTileInfo.i1W_34-1;
					
					for(k=0;k<iColorCnt;k++)
					{
						m_sSpawnRatio.aiRatio[iPos,k] = iColorPer[k];
					}
				}
			}
		}
    }

	private void BM_ClearOutLine()
	{
        // Returns every tracked outline piece to the pool, then empties the list so the old
        // objects are no longer referenced.
        for (int i = 0; i < m_lMapOutLine.Count; i++)
        {
            m_opMapOutline.OPool_RemoveItem(m_lMapOutLine[i]);
        }

        m_lMapOutLine.Clear();
	}

    // 외곽선 지우기.. 
    private void BM_ReSettingOutLine()
    {
        // Frees the current pieces before drawing again, so repeated calls do not stack duplicate
        // outlines.
        for (int i = 0; i < m_lMapOutLine.Count; i++)
        {
            m_opMapOutline.OPool_RemoveItem(m_lMapOutLine[i]); 
        }

        m_lMapOutLine.Clear();
        // 외곽선 다시 그리기.. 
        BM_Setting_MapOutLine();
    }

    /// <summary>
    /// Places one outline piece. Sprite indices from 147 onward come in groups of nine laid out as
    /// a 3×3 grid, and (iIndex-147)%9 gives the cell. The anchor is moved half the sprite's size
    /// toward that cell's side or corner. For example, 149 is cell 2, so it moves right and up, and
    /// 171 is cell 6, so it moves left and down.
    /// </summary>
    private void BM_Setting_TileOutLineObject(int iIndex, float fDrawX,float fDrawY)
    {
       
        Sprite sp = m_asprBlocks[iIndex];

        int PsK = (iIndex-147) % 9;
        switch (PsK)
        {
            case 0: fDrawX -= sp.bounds.size.x * 0.5f; fDrawY += sp.bounds.size.y * 0.5f; break;
            case 1: fDrawY += sp.bounds.size.y * 0.5f; break;
            case 2: fDrawX += sp.bounds.size.x * 0.5f; fDrawY += sp.bounds.size.y * 0.5f; break;
            case 3: fDrawX -= sp.bounds.size.x * 0.5f; break;
            case 4: break;
            case 5: fDrawX += sp.bounds.size.x * 0.5f; break;
            case 6: fDrawX -= sp.bounds.size.x * 0.5f; fDrawY -= sp.bounds.size.y * 0.5f; break;
            case 7: fDrawY -= sp.bounds.size.y * 0.5f; break;
            case 8: fDrawX += sp.bounds.size.x * 0.5f; fDrawY -= sp.bounds.size.y * 0.5f; break;
        }

        GameObject goOutLine;

        goOutLine = m_opMapOutline.OPool_NewItem();

        // If the pool returns nothing, the piece is skipped and is not added to m_lMapOutLine.
        if (goOutLine == null) return;

        m_v3SetValue.Set(fDrawX,fDrawY , 0);
        goOutLine.transform.localPosition = m_v3SetValue;
        m_v3SetValue.Set(1, 1, 1);
        goOutLine.transform.localScale = m_v3SetValue;
        goOutLine.GetComponent<SpriteRenderer>().sprite = sp;
        // Outline pieces use sortingOrder -2500, which is higher than the shadow pieces' -15090.
        // Within the same sorting layer the outline therefore renders above the shadow.
        goOutLine.GetComponent<SpriteRenderer>().sortingOrder = -2500;

        m_lMapOutLine.Add(goOutLine);
    }
    /// <summary>
    /// Same placement as the outline version, but the half-size shift is cast to int, so only whole
    /// units are added. A half-size below 1 moves nothing. The callers pass outline indices plus 9,
    /// for example 156 for 147 and 180 for 171.
    /// </summary>
    private void BM_Setting_TileOutLineObjectSha(int iIndex, float fDrawX, float fDrawY)
    {

        Sprite sp = m_asprBlocks[iIndex];

        int PsK = (iIndex - 147) % 9;
        switch (PsK)
        {
            case 0: fDrawX -= (int)(sp.bounds.size.x * 0.5f); fDrawY += (int)(sp.bounds.size.y * 0.5f); break;
            case 1: fDrawY += (int)(sp.bounds.size.y * 0.5f); break;
            case 2: fDrawX += (int)(sp.bounds.size.x * 0.5f); fDrawY += (int)(sp.bounds.size.y * 0.5f); break;
            case 3: fDrawX -= (int)(sp.bounds.size.x * 0.5f); break;
            case 4: break;
            case 5: fDrawX += (int)(sp.bounds.size.x * 0.5f); break;
            case 6: fDrawX -= (int)(sp.bounds.size.x * 0.5f); fDrawY -= (int)(sp.bounds.size.y * 0.5f); break;
            case 7: fDrawY -= (int)(sp.bounds.size.y * 0.5f); break;
            case 8: fDrawX += (int)(sp.bounds.size.x * 0.5f); fDrawY -= (int)(sp.bounds.size.y * 0.5f); break;
        }

        GameObject goOutLine;

        goOutLine = m_opMapOutline.OPool_NewItem();

        if (goOutLine == null) return;

        m_v3SetValue.Set(fDrawX, fDrawY, 0);
        goOutLine.transform.localPosition = m_v3SetValue;
        m_v3SetValue.Set(1, 1, 1);
        goOutLine.transform.localScale = m_v3SetValue;
        goOutLine.GetComponent<SpriteRenderer>().sprite = sp;
        goOutLine.GetComponent<SpriteRenderer>().sortingOrder = -15090;

        m_lMapOutLine.Add(goOutLine);
    }

    // 타일 전체 조사.. 외곽선 그리기.. 
    private void BM_Setting_MapOutLine()
    {
        // Visits every tile that has i1W_5 == 1 or fails BM_IsBlockTile. For each such tile it
        // records which of its eight neighbours do not meet the same test, then picks edge, corner
        // or joint pieces from those flags.
        int tx = 0, ty = 0;
        float draw_x, draw_y;

        _sTileInfo tileInfo, chk_tileInfo;
        // bNeighbor[0] is never read. Slots 1–8 hold the neighbours, and true means the neighbour
        // is off the map or does not meet the tile test.
        bool[] bNeighbor = new bool[9];

        // fDraw is a quarter of TILE_SIZE. It is used to nudge half-width joint pieces off the
        // tile centre.
        float fDraw = TILE_SIZE/2f;
        fDraw *= 0.5f;
        

        for (int iy = 0; iy < m_iMapSizeH; iy++)
        {
            for (int ix = 0; ix < m_iMapSizeW; ix++)
            {
                tileInfo = m_asTile[iy, ix];

                if (tileInfo.i1W_5 == 1 || !BM_IsBlockTile(iy, ix))
                {
                    // 귀퉁이 타일인지 조사..
                    for (int i = 0; i < 9; i++) bNeighbor[i] = true; // 초기셋팅 모두 다른쪽 타일이 없다.

                    //맵 배치 재조사..
                    for (int i = 1; i <= 8; i++)
                    {
                        switch (i)
                        {
                            case 1: tx = ix; ty = iy + 1; break; //상
                            case 2: tx = ix; ty = iy - 1; break; //하
                            case 3: tx = ix - 1; ty = iy; break; // 좌
                            case 4: tx = ix + 1; ty = iy; break; // 우

                            case 5: tx = ix - 1; ty = iy + 1; break; // 왼상
                            case 7: tx = ix - 1; ty = iy - 1; break; // 왼하
                            case 8: tx = ix + 1; ty = iy - 1; break; // 오하
                            case 6: tx = ix + 1; ty = iy + 1; break; // 오상
                        }

                        // Neighbours outside the grid are skipped and keep their true flag, so
                        // tiles on the map's rim draw border on that side.
                        if (tx < 0 || tx >= m_iMapSizeW) continue;
                        if (ty < 0 || ty >= m_iMapSizeH) continue;

                        chk_tileInfo = m_asTile[ty, tx];

                        if (chk_tileInfo.i1W_5 == 1 || !BM_IsBlockTile(ty, tx))
                        {
                            bNeighbor[i] = false;
                        }
                    }

                    // 타일 위치 계산..
                    draw_x = ix * TILE_SIZE;
                    // Rows are laid out downward, so y is negated. Tile (row 2, column 3) is drawn
                    // at (3*TILE_SIZE, -2*TILE_SIZE).
                    draw_y = -iy * TILE_SIZE;

                    // 다른곳 타일이 없는경우..
                    if (bNeighbor[1])
                    {
                        // The neighbour at index 1 is open, so the two upper corners are resolved.
                        // If diagonal 5 meets the test, piece 147 is placed one tile lower.
                        // Otherwise piece 171 is used when side 3 is also open, or the straight
                        // piece 172 shifted left by fDraw when it is not.
                        if (!bNeighbor[5]) BM_Setting_TileOutLineObject(147, draw_x, draw_y - TILE_SIZE);
                        else
                        {
                            if (bNeighbor[3]) BM_Setting_TileOutLineObject(171, draw_x, draw_y);
                            else BM_Setting_TileOutLineObject(172, draw_x - fDraw, draw_y);
                        }

                        // Mirror of the left-hand case for diagonal 6 and side 4, using 149, 173
                        // or 172 shifted right.
                        if (!bNeighbor[6]) BM_Setting_TileOutLineObject(149, draw_x, draw_y - TILE_SIZE);
                        else
                        {
                            if (bNeighbor[4]) BM_Setting_TileOutLineObject(173, draw_x, draw_y);
                            else BM_Setting_TileOutLineObject(172, draw_x + fDraw, draw_y);
                        }
                    }

                    if (bNeighbor[2])
                    {
                        // Same scheme for the neighbour at index 2, using diagonals 7 and 8 and
                        // pieces 153/155, 165/167 or 166, with the vertical shift going the other
                        // way.
                        if (!bNeighbor[7]) BM_Setting_TileOutLineObject(153, draw_x, draw_y + TILE_SIZE); 
                        else
                        {
                            if (bNeighbor[3]) BM_Setting_TileOutLineObject(165, draw_x, draw_y);
                            else BM_Setting_TileOutLineObject(166, draw_x - fDraw, draw_y);
                        }

                        if (!bNeighbor[8]) BM_Setting_TileOutLineObject(155, draw_x, draw_y + TILE_SIZE);
                        else
                        {
                            if (bNeighbor[4]) BM_Setting_TileOutLineObject(167, draw_x, draw_y);
                            else BM_Setting_TileOutLineObject(166, draw_x + fDraw, draw_y);
                        }
                    }

                    if (bNeighbor[3])
                    {
                        // Side 3 is open but neighbour 1 or 2 meets the test while the diagonal
                        // beside it is open, so a vertical piece 168 is added, shifted by fDraw
                        // toward that diagonal.
                        if (!bNeighbor[1] && bNeighbor[5]) BM_Setting_TileOutLineObject(168, draw_x, draw_y - fDraw); 
                        if (!bNeighbor[2] && bNeighbor[7]) BM_Setting_TileOutLineObject(168, draw_x, draw_y + fDraw); 
                    }

                    if (bNeighbor[4])
                    {
                        // Same as above on the side-4 side, using piece 170.
                        if (!bNeighbor[1] && bNeighbor[6]) BM_Setting_TileOutLineObject(170, draw_x, draw_y - fDraw); 
                        if (!bNeighbor[2] && bNeighbor[8]) BM_Setting_TileOutLineObject(170, draw_x, draw_y + fDraw); 
                    }

                    ///////////////////////////////////////////////////
                    /////////////  그림자    /////////////////////


                    if (bNeighbor[1])
                    {
                        // The shadow pass repeats the outline decisions exactly, using each
                        // outline index plus 9 and drawing through the shadow placer.
                        if (!bNeighbor[5]) BM_Setting_TileOutLineObjectSha(156, draw_x, draw_y - TILE_SIZE);
                        else
                        {
                            if (bNeighbor[3]) BM_Setting_TileOutLineObjectSha(180, draw_x, draw_y);
                            else BM_Setting_TileOutLineObjectSha(181, draw_x - fDraw, draw_y);
                        }

                        if (!bNeighbor[6]) BM_Setting_TileOutLineObjectSha(158, draw_x, draw_y - TILE_SIZE);
                        else
                        {
                            if (bNeighbor[4]) BM_Setting_TileOutLineObjectSha(182, draw_x, draw_y);
                            else BM_Setting_TileOutLineObjectSha(181, draw_x + fDraw, draw_y);
                        }
                    }

                    if (bNeighbor[2])
                    {
                        if (!bNeighbor[7]) BM_Setting_TileOutLineObjectSha(162, draw_x, draw_y + TILE_SIZE);
                        else
                        {
                            if (bNeighbor[3]) BM_Setting_TileOutLineObjectSha(174, draw_x, draw_y);
                            else BM_Setting_TileOutLineObjectSha(175, draw_x - fDraw, draw_y);
                        }

                        if (!bNeighbor[8]) BM_Setting_TileOutLineObjectSha(164, draw_x, draw_y + TILE_SIZE);
                        else
                        {
                            if (bNeighbor[4]) BM_Setting_TileOutLineObjectSha(176, draw_x, draw_y);
                            else BM_Setting_TileOutLineObjectSha(175, draw_x + fDraw, draw_y);
                        }
                    }

                    if (bNeighbor[3])
                    {
                        if (!bNeighbor[1] && bNeighbor[5]) BM_Setting_TileOutLineObjectSha(177, draw_x, draw_y - fDraw);
                        if (!bNeighbor[2] && bNeighbor[7]) BM_Setting_TileOutLineObjectSha(177, draw_x, draw_y + fDraw);
                    }

                    if (bNeighbor[4])
                    {
                        if (!bNeighbor[1] && bNeighbor[6]) BM_Setting_TileOutLineObjectSha(179, draw_x, draw_y - fDraw);
                        if (!bNeighbor[2] && bNeighbor[8]) BM_Setting_TileOutLineObjectSha(179, draw_x, draw_y + fDraw);
                    }


                }

            }
        }
    }


    
	
    ////////////////////    오리  /////////////////////
    private Sprite BM_GetDuckImgObj(int iImgN)
    {
		Sprite spr=null;

		// iImgN is not used, so every duck placed by the save path gets sprite 4.
		spr = m_asprBlocks[4];

        return spr;
    }
	/// <summary>
	/// Handles the first ten m_asDuckInfo entries. Each entry with a size and bSetting still false
	/// is marked set, drawn on layer 1 at its top-left tile, scaled and moved to cover its
	/// footprint, and the paper image is shown on footprint tiles where i4B_123 is 1.
	/// </summary>
	public void Setting_SaveDuckFnCombine()
	{
		int iSize=0;
		
		for (int i=0; i<10; i++)
		{
			if (m_asDuckInfo[i].iDuckSize>0 && !m_asDuckInfo[i].bSetting )
			{
				// The flag is set before any drawing. Because both placement methods check and set
				// it, whichever runs first claims an entry.
				m_asDuckInfo[i].bSetting = true;
				
				int iPosX = m_asDuckInfo[i].iDuckTileX;
				int iPosY = m_asDuckInfo[i].iDuckTileY;
				
				int iLayer = 1;
				iSize = m_asDuckInfo[i].iDuckSize;
                Debug.Log("세팅오리:" + iSize + "[" + iPosY + "," + iPosX + "]");
				BM_SetBlockImg(iPosY, iPosX, iLayer, BM_GetDuckImgObj(m_asDuckInfo[i].iDuckImgN));
				
				// Scale is size/3, so a size-3 duck is drawn at scale 1 and a size-2 duck at about
				// 0.67.
				m_v3SetValue.Set(iSize/3f,iSize/3f, 1f);
				m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localScale = m_v3SetValue;
				
				m_v3SetValue.Set(iPosX * TILE_SIZE, -iPosY * TILE_SIZE, 0);
				m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localPosition = m_v3SetValue;
				
				Vector3 v3Pos = m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localPosition;
				
				// The sprite is moved diagonally from the tile origin by an amount that grows with
				// size. Sizes 4 to 6 step by 37 each. For any other size m_v3SetValue still holds
				// the unshifted tile position, so the position is left unchanged.
				switch(iSize)
				{
					case 2:
						m_v3SetValue.Set(v3Pos.x + 37, v3Pos.y - 37, v3Pos.z);
						break;
					case 3:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE, v3Pos.y - TILE_SIZE, v3Pos.z);
						break;	
					case 4:
						m_v3SetValue.Set(v3Pos.x + 111, v3Pos.y - 111, v3Pos.z);
						break;	
					case 5:
						m_v3SetValue.Set(v3Pos.x + 148, v3Pos.y - 148, v3Pos.z);
						break;	
					case 6:
						m_v3SetValue.Set(v3Pos.x + 185, v3Pos.y - 185, v3Pos.z);
						break;					
				}
				m_asBlockObj[iPosY,iPosX].atrLayer[iLayer].localPosition = m_v3SetValue;

                m_v3SetValue.Set(0,0,0);
                m_asBlockObj[iPosY,iPosX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
                // 타일 맵정보..
				for (int ix=0; ix<m_asDuckInfo[i].iDuckSize; ix++)
				{
					for (int iy=0; iy<m_asDuckInfo[i].iDuckSize; iy++)
					{
						int xx = m_asDuckInfo[i].iDuckTileX + ix;
						int yy = m_asDuckInfo[i].iDuckTileY + iy;

                        if (m_asTile[yy, xx].i4B_123 == 1)
                        {
                            BM_SetBlockImg(yy, xx, 2, m_asprBlocks[103]); // 종이 이미지 보여주기.
                        }
					}
				}
			}
		}
	}
    //////////////////////// 조합오리    /////////////////////
    
	public void Setting_MixDuckFnCombine()
	{
		int iSize=0;
		int iLayer;
		int iImgN=0;
		
		for (int i=0; i<10; i++)
		{
			if (m_asDuckInfo[i].iDuckSize>0 && !m_asDuckInfo[i].bSetting )
			{
				m_asDuckInfo[i].bSetting = true;
				
				int iPosX = m_asDuckInfo[i].iDuckTileX;
				int iPosY = m_asDuckInfo[i].iDuckTileY;
				
				iLayer = 2;
				iSize = m_asDuckInfo[i].iDuckSize;
                int iKind = m_asDuckInfo[i].iDuckImgN;
                // Maps kinds 1–5 to sprite indices. Any other kind keeps iImgN from an earlier
                // entry, or 0 for the first one handled.
                switch (iKind)
                {

                    case 1:
                        iImgN = 4; break;
                    case 2:
                        iImgN = 5; break;
                    case 3:
                        iImgN = 6; break;
                    case 4:
                        iImgN = 7; break; //3층
                    case 5:
                        iImgN = 143; break; //에너미
                }
                if (iSize > 1)
                {
                    
                    for (int ih = 0; ih < iSize; ih++)
                    {

                        for (int iw = 0; iw < iSize; iw++)
                        {

                            // A size-2 duck writes 5 to each of its four tiles. Per the existing
                            // comment, values from 4 upward mark covered tiles, keeping them apart
                            // from paper, open and closed.
                            m_asTile[iPosY + ih, iPosX + iw].i4B_123 = iSize + 3; //1 종이, 2 열린, 3 닫힌, 3부터 커짐..
                        }
                    }
                }
                Debug.Log("세팅오리:" + iSize + "[" + iPosY + "," + iPosX + "]");
				BM_SetBlockImg(iPosY, iPosX, iLayer, m_asprBlocks[iImgN]);
				m_v3SetValue.Set(iSize/3f,iSize/3f, 1f);
				m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localScale = m_v3SetValue;
				
				m_v3SetValue.Set(iPosX * TILE_SIZE, -iPosY * TILE_SIZE, 0);
				m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localPosition = m_v3SetValue;
				
				Vector3 v3Pos = m_asBlockObj[iPosY, iPosX].atrLayer[iLayer].localPosition;
				
				// Only sizes 1 to 3 are handled here. Size 2 shifts by 37 and size 3 by TILE_SIZE,
				// and any other size leaves the unshifted position held in m_v3SetValue.
				switch(iSize)
				{
                    case 1:
                        m_v3SetValue.Set(v3Pos.x, v3Pos.y, v3Pos.z);
                        break;
                    case 2:
						m_v3SetValue.Set(v3Pos.x + 37, v3Pos.y - 37, v3Pos.z);
						break;
					case 3:
						m_v3SetValue.Set(v3Pos.x + TILE_SIZE, v3Pos.y - TILE_SIZE, v3Pos.z);
						break;
				}
				m_asBlockObj[iPosY,iPosX].atrLayer[iLayer].localPosition = m_v3SetValue;
					
				// Clears any rotation left on the reused layer transform.
				m_v3SetValue.Set(0,0,0);
				m_asBlockObj[iPosY,iPosX].atrLayer[iLayer].localRotation = Quaternion.Euler(m_v3SetValue);
			}
		}
	}
}
