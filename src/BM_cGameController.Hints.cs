/*
 * Finds and shows a swap hint on the 9x9 play area, whose top-left tile is (m_iStartTile1,
 * m_iStartTile2), and animates direction arrows from spawn tiles. Process_CheckCookieHint drives
 * the hint search through iCheckHintCnt, calling BM_CheckCookieHint for one row per call from 1 to
 * 9. Each row's candidates go through m_sTempHint into m_asCheckCookieHint via
 * BM_AddCheckCookieHint, and row 9 copies the best one into m_sCookieHint, which the display code
 * and Init_CookieHint then read. BM_BossCharGetDamage sends a copy of an ordinary cookie flying to
 * the boss character, using the coordinate helpers at the end.
 */
using UnityEngine;
using DG.Tweening;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Stores m_sTempHint in the first free slot of m_asCheckCookieHint. A slot counts as free when
	/// both its X and Y are 0. When no slot is free the candidate is not stored.
	/// </summary>
	private void BM_AddCheckCookieHint()
	{
		// 배열에 중복 체크..
		for(int i=0; i<MAX_CHECKHINT_ARR_CNT; ++i)
		{
			if(m_asCheckCookieHint[i].iCookieHintX == 0 && m_asCheckCookieHint[i].iCookieHintY == 0)
			{
				m_asCheckCookieHint[i].iCookieHintSpecialType = m_sTempHint.iCookieHintSpecialType;
				m_asCheckCookieHint[i].iCookieHintX = m_sTempHint.iCookieHintX;
				m_asCheckCookieHint[i].iCookieHintY = m_sTempHint.iCookieHintY;
				m_asCheckCookieHint[i].iCookieHintMvX = m_sTempHint.iCookieHintMvX;
				m_asCheckCookieHint[i].iCookieHintMvY = m_sTempHint.iCookieHintMvY;
				// The 5x5 mask is copied element by element into the slot's own array instead of
				// assigning the array reference.
				for(int y=0; y<5; ++y)
				{
					for(int x=0; x<5; ++x)
					{
						m_asCheckCookieHint[i].abCookieHint[y,x] = m_sTempHint.abCookieHint[y,x];
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Examines row m_iStartTile2 + iProCnt - 1, so iProCnt 3 with m_iStartTile2 2 examines row 4.
	/// Call 1 clears the candidate store, and calls with iProCnt above 9 return at once. The first
	/// pass records pairs of special cookies with type 7. The second pass tries every swap with a
	/// neighbour and records the non-zero Check_CookieMathching results. Call 9 then publishes the
	/// best stored candidate.
	/// </summary>
	private void BM_CheckCookieHint(int iProCnt)
	{
		BM_cCookie cTemp;
		int iSpc1, iSpc2, iPrTmp = 0, iCool, iRool, iMtStdIdx, iPro2TmpX, iPro2TmpY, iCookieCnt;
		bool bExit;

		if(iProCnt == 1)
		{
			// 게임판에 쿠키가 4개 미만일때는 힌트 처리 중지..
			iCookieCnt = 0;
			// Counts the cookies in the 9x9 area. Only row 1 does this check, so one check covers
			// the whole scan.
			for(iRool=m_iStartTile2; iRool<m_iStartTile2+9; ++iRool)
			{
				for(iCool=m_iStartTile1; iCool<m_iStartTile1+9; ++iCool)
				{
					if(m_acCookie[iRool, iCool] != null)
					{
						iCookieCnt++;
					}
				}
			}

			// Setting -1 ends the cycle, because Process_CheckCookieHint only works while
			// iCheckHintCnt is above 0.
			if(iCookieCnt < 4)
			{
				// 4개 미만이다.
				iCheckHintCnt = -1;
				return;
			}

			// 힌트 검사 배열 초기화..
			for(iPrTmp=0; iPrTmp<MAX_CHECKHINT_ARR_CNT; ++iPrTmp)
			{
				// The store is cleared only on row 1, so candidates from rows 1 to 9 build up
				// together for the final pick.
				m_asCheckCookieHint[iPrTmp].iCookieHintSpecialType = 0;
				m_asCheckCookieHint[iPrTmp].iCookieHintX = 0;
				m_asCheckCookieHint[iPrTmp].iCookieHintY = 0;
				m_asCheckCookieHint[iPrTmp].iCookieHintMvX = 0;
				m_asCheckCookieHint[iPrTmp].iCookieHintMvY = 0;
				System.Array.Clear(m_asCheckCookieHint[iPrTmp].abCookieHint, 0, 25);
			}
		}
		else if(iProCnt > 9)
		{
			return;
		}

		// Coordinates of -1 mark "no hint", which Init_CookieHint tests for. Type 0 makes
		// Process_CheckCookieHint treat the row as having produced no hint.
		m_sCookieHint.iCookieHintX = -1;
		m_sCookieHint.iCookieHintY = -1;
		m_sCookieHint.iCookieHintMvX = -1;
		m_sCookieHint.iCookieHintMvY = -1;
		m_sCookieHint.iCookieHintSpecialType = 0;
		System.Array.Clear(m_sCookieHint.abCookieHint, 0, 25);
		iSpc1 = 0;

		iRool = (m_iStartTile2+iProCnt) - 1;
		for(iCool=m_iStartTile1; iCool<m_iStartTile1+9; ++iCool)
		{
			// Only cookies on tiles that BM_IsMovingCookieTile accepts can be the source of a
			// swap. The same test is applied to the neighbour below.
			if(m_acCookie[iRool, iCool] == null || BM_IsMovingCookieTile(iRool, iCool) == false)
			{
				continue;
			}

			// A special type of 0 marks an ordinary cookie, which this first pass ignores.
			iMtStdIdx = GetCookieSpecialType(m_acCookie[iRool, iCool].eMyKind);
			if(iMtStdIdx == 0)
			{
				continue;
			}

			// tmp2 picks the neighbour: 1 (the default) is row+1, 2 is row-1, 3 is column-1 and 4
			// is column+1. The display code uses the same numbering.
			for(int tmp2=1; tmp2<=4; ++tmp2)
			{
				switch(tmp2)
				{
					default: iPro2TmpX = iCool; iPro2TmpY = iRool+1;	break;
					case 2: iPro2TmpX = iCool; iPro2TmpY = iRool-1;		break;
					case 3: iPro2TmpX = iCool-1; iPro2TmpY = iRool;		break;
					case 4: iPro2TmpX = iCool+1; iPro2TmpY = iRool;		break;
				}

				// Neighbours outside the 9x9 area are skipped, for example column m_iStartTile1-1
				// when iCool is the first column.
				if(iPro2TmpX < m_iStartTile1 || iPro2TmpX >= m_iStartTile1+9)
				{
					continue;
				}
				if(iPro2TmpY < m_iStartTile2 || iPro2TmpY >= m_iStartTile2+9)
				{
					continue;
				}
				if(m_acCookie[iPro2TmpY, iPro2TmpX] == null || BM_IsMovingCookieTile(iPro2TmpY, iPro2TmpX) == false)
				{
					continue;
				}
				// Any pair for which BM_CheckAddCheckCookieHint returns true is skipped.
				if(BM_CheckAddCheckCookieHint(iRool, iCool, iPro2TmpY, iPro2TmpX) != false)
				{
					continue;
				}

				iSpc2 = GetCookieSpecialType(m_acCookie[iPro2TmpY, iPro2TmpX].eMyKind);
				// Only a source of special type 4 may pass with an ordinary neighbour. Even then
				// nothing is recorded in this pass, because the block below needs iSpc2 to be
				// non-zero.
				if((iMtStdIdx != 4) && (iSpc2 == 0))
				{
					continue;
				}

				// 무지개 쿠키의 경우, 전체 특수쿠키의 발광을 먼저 확인위해 특수쿠키의 타입을 확인한다.
				if(iSpc2 != 0)
				{
					// tmp3 runs iPrTmp through 4, 3, 2, 1, 0, 0. A neighbour type from 1 to 4
					// therefore matches exactly once and adds one entry. For example, iSpc2 2
					// matches at tmp3 2. Other types add nothing.
					for(int tmp3=0; tmp3<6; ++tmp3)
					{
						switch(tmp3)
						{
							case 0: iPrTmp = 4; break;
							case 1: iPrTmp = 3; break;
							case 2: iPrTmp = 2; break;
							case 3: iPrTmp = 1; break;
							case 4: iPrTmp = 0; break;
							case 5: iPrTmp = 0; break;
						}

						if(iSpc2 == iPrTmp)
						{
							// 한번에 터지는 것 중 특수쿠키의 우선순위는
							// 무/폭(2)/(1)폭/(3)폭/(4)폭 순이다..
							iSpc1 = 7;
							m_sTempHint.iCookieHintSpecialType = iSpc1;
							m_sTempHint.iCookieHintX = iCool;
							m_sTempHint.iCookieHintY = iRool;
							m_sTempHint.iCookieHintMvX = iPro2TmpX;
							m_sTempHint.iCookieHintMvY = iPro2TmpY;
							System.Array.Clear(m_sTempHint.abCookieHint, 0, 25);
							// The mask is centred on the destination (MvX, MvY) at [2,2], and the
							// source cell is marked relative to it. For tmp2 1 the source lies one
							// row above the destination, so [1,2] is set.
							m_sTempHint.abCookieHint[2, 2] = true;
							switch(tmp2)
							{
								case 1: m_sTempHint.abCookieHint[1, 2] = true; break;
								case 2: m_sTempHint.abCookieHint[3, 2] = true; break;
								case 3: m_sTempHint.abCookieHint[2, 3] = true; break;
								case 4: m_sTempHint.abCookieHint[2, 1] = true; break;
							}

							BM_AddCheckCookieHint();
						}
					}
				}
			}
		}

		// 일반 쿠키 중 한줄만 처리..
		for(iCool=m_iStartTile1; iCool<m_iStartTile1+9; ++iCool)
		{
			// Second pass: every movable cookie in the row, special or not, is tried against its
			// four neighbours.
			if(m_acCookie[iRool, iCool] == null || BM_IsMovingCookieTile(iRool, iCool) == false)
			{
				continue;
			}

			for(int tmp2=1; tmp2<=4; ++tmp2)
			{
				switch(tmp2)
				{
					default: iPro2TmpX = iCool; iPro2TmpY = iRool+1;	break;
					case 2: iPro2TmpX = iCool; iPro2TmpY = iRool-1;		break;
					case 3: iPro2TmpX = iCool-1; iPro2TmpY = iRool;		break;
					case 4: iPro2TmpX = iCool+1; iPro2TmpY = iRool;		break;
				}

				if(iPro2TmpX < m_iStartTile1 || iPro2TmpX >= m_iStartTile1 + 9)
				{
					continue;
				}
				if(iPro2TmpY < m_iStartTile2 || iPro2TmpY >= m_iStartTile2+9)
				{
					continue;
				}
				if(m_acCookie[iPro2TmpY, iPro2TmpX] == null || BM_IsMovingCookieTile(iPro2TmpY, iPro2TmpX) == false)
				{
					continue;
				}

				if(BM_CheckAddCheckCookieHint(iRool, iCool, iPro2TmpY, iPro2TmpX) != false)
				{
					continue;
				}

				// Trial swap of both the array references and the cookies' iCol/iRow, so
				// Check_CookieMathching sees the board as it would be after the move.
				cTemp = m_acCookie[iRool, iCool];
				m_acCookie[iRool, iCool] = m_acCookie[iPro2TmpY, iPro2TmpX];
				m_acCookie[iPro2TmpY, iPro2TmpX] = cTemp;
				m_acCookie[iRool, iCool].iCol = iPro2TmpX;
				m_acCookie[iRool, iCool].iRow = iPro2TmpY;
				m_acCookie[iPro2TmpY, iPro2TmpX].iCol = iCool;
				m_acCookie[iPro2TmpY, iPro2TmpX].iRow = iRool;

				// The match is evaluated at the destination cell, which now holds the source
				// cookie.
				iSpc1 = Check_CookieMathching(iPro2TmpY, iPro2TmpX, 0, false);

				// Undoes the trial swap and restores both coordinates. It has to run before any
				// exit from the loop so that the board stays unchanged.
				cTemp = m_acCookie[iRool, iCool];
				m_acCookie[iRool, iCool] = m_acCookie[iPro2TmpY, iPro2TmpX];
				m_acCookie[iPro2TmpY, iPro2TmpX] = cTemp;
				m_acCookie[iRool, iCool].iCol = iCool;
				m_acCookie[iRool, iCool].iRow = iRool;
				m_acCookie[iPro2TmpY, iPro2TmpX].iCol = iPro2TmpX;
				m_acCookie[iPro2TmpY, iPro2TmpX].iRow = iPro2TmpY;

				// The match result becomes the candidate's priority. The final pick only looks for
				// 1 to 7, so other non-zero results are stored but never chosen.
				if(iSpc1 != 0)
				{
					m_sTempHint.iCookieHintSpecialType = iSpc1;
					m_sTempHint.iCookieHintX = iCool;
					m_sTempHint.iCookieHintY = iRool;
					m_sTempHint.iCookieHintMvX = iPro2TmpX;
					m_sTempHint.iCookieHintMvY = iPro2TmpY;
					for(int j=0; j<5; ++j)
					{
						for(int i=0; i<5; ++i)
						{
							// The mask is copied from m_sCookieHint.abCookieHint as it stands
							// after the Check_CookieMathching call.
							m_sTempHint.abCookieHint[j, i] = m_sCookieHint.abCookieHint[j, i];
						}
					}
					BM_AddCheckCookieHint();
				}
			}
		}

		// 마지막 줄에서의 처리가 모두 끝나면
		// 터지는 카운트가 가장 높은 특수쿠키부터 비교하며
		// 터지는게 있는 쿠키를 힌트쿠키로 세팅한다.
		if(iProCnt == 9)
		{
			bExit = false;
			// Looks for types from 7 down to 1. Within one type the lowest slot index wins, and
			// slots with X or Y at 0 are ignored. If nothing matches, m_sCookieHint keeps type 0
			// from the reset above.
			for(int j=7; j>0; --j)
			{
				for(int i=0; i<MAX_CHECKHINT_ARR_CNT; ++i)
				{
					if((m_asCheckCookieHint[i].iCookieHintSpecialType == j) && (m_asCheckCookieHint[i].iCookieHintX != 0) && (m_asCheckCookieHint[i].iCookieHintY != 0))
					{
						m_sCookieHint.iCookieHintSpecialType = m_asCheckCookieHint[i].iCookieHintSpecialType;
						m_sCookieHint.iCookieHintX = m_asCheckCookieHint[i].iCookieHintX;
						m_sCookieHint.iCookieHintY = m_asCheckCookieHint[i].iCookieHintY;
						m_sCookieHint.iCookieHintMvX = m_asCheckCookieHint[i].iCookieHintMvX;
						m_sCookieHint.iCookieHintMvY = m_asCheckCookieHint[i].iCookieHintMvY;
						for(int y=0; y<5; ++y)
						{
							for(int x=0; x<5; ++x)
							{
								m_sCookieHint.abCookieHint[y,x] = m_asCheckCookieHint[i].abCookieHint[y,x];
							}
						}
						
						bExit = true;
						break;
					}
				}

				if(bExit == true)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Hides the arrows and hint effects, clears the hint timer and flag, and returns the hinted
	/// cookie to its resting tile position. It does not change iCheckHintCnt.
	/// </summary>
	public void Init_CookieHint()
	{
		BM_cCookie cCookie;

		// Restarts the 5-second wait that comes before the direction arrows appear.
		m_fShowTileDirTime = 0f;
		m_iShowTileDirCnt = 0;
		// 타일방향 지시자 비활성화..
		for(int i=0; i<16; ++i)
		{
			if(m_agoTileDirArrow[i].activeInHierarchy)
			{
				m_agoTileDirArrow[i].SetActive(false);
			}
		}

		bShowCookieHint = false;
		fShowCookieHintTime = 0f;

		for(int i=0; i<16; ++i)
		{
			if(goCookieHint[i] != null)
			{
				Destroy(goCookieHint[i]);
			}
		}

		#region Destroy cookie hint move
		// 쿠키 힌트 모션..중지..
		if(m_sCookieHint.iCookieHintY != -1 && m_sCookieHint.iCookieHintX != -1)
		{
			// Coordinates of -1 mean no hint has been published.
			cCookie = m_acCookie[m_sCookieHint.iCookieHintY, m_sCookieHint.iCookieHintX];
			if(cCookie != null)
			{
				cCookie.bHintMove = false;
				cCookie.iHintProcessCnt = 0;
				// Rows grow downward, so the local y is the negated row times TILE_SIZE.
				cCookie.trCookie.localPosition = new Vector3(m_sCookieHint.iCookieHintX * TILE_SIZE, -m_sCookieHint.iCookieHintY * TILE_SIZE, 0f);
			}
		}
		#endregion
	}

	/// <summary>
	/// Runs only while playing, with the game not ending, Check_DontMoveCookie(7) true,
	/// m_bNoMoveNoShow set, no character orders, no auto matching and at least one cookie on the
	/// board. After 5 seconds the timer is set to -1. From then on each call raises
	/// m_iShowTileDirCnt: count 1 places the arrows and every even count moves them one tile.
	/// </summary>
	private void Process_CheckShowTileDir()
	{
		int iNextDir, iPosX, iPosY, iCoomCnt, iTmp = 0, iTmp2 = 0;
		_sPos stTmp;

		if(bPlayGame == false)
		{
			return;
		}

		if(m_bCheckGameEnd == false && Check_DontMoveCookie(7))
		{
			if(m_bNoMoveNoShow == true && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0)
			{
				iCoomCnt = 0;
				for(iPosY=m_iStartTile2; iPosY<m_iStartTile2+9; ++iPosY)
				{
					for(iPosX=m_iStartTile1; iPosX<m_iStartTile1+9; ++iPosX)
					{
						if(m_acCookie[iPosY, iPosX] != null)
						{
							iCoomCnt++;
						}
					}
				}

				if(iCoomCnt == 0)
				{
					return;
				}
			}
			else
			{
				return;
			}
		}
		else
		{
			return;
		}

		if(m_fShowTileDirTime >= 0f)
		{
			m_fShowTileDirTime += Time.deltaTime;
			if(m_fShowTileDirTime > 5f)
			{
				m_fShowTileDirTime = -1f;
				m_iShowTileDirCnt = 0;
			}
		}
		else
		{
			m_iShowTileDirCnt++;
			if(m_iShowTileDirCnt == 1)
			{
				// 타일방향 지시자 설정..
				for(iPosY=m_iStartTile2-1; iPosY<(m_iStartTile2+9+1); ++iPosY)
				{
					// The scan reaches one tile past each edge of the area, rows m_iStartTile2-1
					// to m_iStartTile2+9, so spawn tiles on the border are found.
					for(iPosX=m_iStartTile1-1; iPosX<(m_iStartTile1+9+1); ++iPosX)
					{
						if(BM_IsSpawnFromTile(iPosY, iPosX))
						{
							// 빈 화살표 오브젝트를 찾아 쿠키 보일 방향을 알려준다...
							for(int i=0; i<16; ++i)
							{
								// Takes the first inactive arrow of the 16. If all of them are
								// active, this spawn tile gets no arrow.
								if(m_agoTileDirArrow[i].activeInHierarchy == false)
								{
									// The arrow starts on the tile next to the spawn tile in its
									// block direction, not on the spawn tile itself.
									iNextDir = BM_GetBlockDir(iPosY, iPosX);
									switch(iNextDir)
									{
										case 1: iTmp = iPosX; iTmp2 = iPosY+1; break;
										case 2: iTmp = iPosX; iTmp2 = iPosY-1; break;
										case 3: iTmp = iPosX-1; iTmp2 = iPosY; break;
										case 4: iTmp = iPosX+1; iTmp2 = iPosY; break;
									}

									m_asTileDirArrow[i].iPosx = iTmp;
									m_asTileDirArrow[i].iPosy = iTmp2;
									m_v3SetValue.Set(m_asTileDirArrow[i].iPosx * TILE_SIZE, -m_asTileDirArrow[i].iPosy * TILE_SIZE, 1f);
									m_agoTileDirArrow[i].transform.localPosition = m_v3SetValue;

									switch(iNextDir)
									{
										case 1: m_v3SetValue.Set(0f, 0f, 0f); break;
										// The z rotations for directions 1 to 4 are 0, -180, -90
										// and -270 degrees.
										case 2: m_v3SetValue.Set(0f, 0f, -180f); break;
										case 3: m_v3SetValue.Set(0f, 0f, -90f); break;
										case 4: m_v3SetValue.Set(0f, 0f, -270f); break;
									}
									m_agoTileDirArrow[i].transform.localRotation = Quaternion.Euler(m_v3SetValue);
									m_agoTileDirArrow[i].SetActive(true);
									break;
								}
							}
						}
					}
				}
			}
			else if((m_iShowTileDirCnt % 2) == 0)
			{
				for(int i=0; i<16; ++i)
				{
					if(m_agoTileDirArrow[i].activeInHierarchy)
					{
						// 활성 화살표를 다음 타일로 이동시킨다...
						stTmp = m_asTileDirArrow[i];
						// Each active arrow steps one tile along the direction of the tile it is
						// currently on.
						iNextDir = BM_GetBlockDir(stTmp.iPosy, stTmp.iPosx);
						switch(iNextDir)
						{
							case 1: iTmp = stTmp.iPosx; iTmp2 = stTmp.iPosy+1; break;
							case 2: iTmp = stTmp.iPosx; iTmp2 = stTmp.iPosy-1; break;
							case 3: iTmp = stTmp.iPosx-1; iTmp2 = stTmp.iPosy; break;
							case 4: iTmp = stTmp.iPosx+1; iTmp2 = stTmp.iPosy; break;
						}

						// When the next tile has a non-zero iD1_34 and its iD1_1 equals the
						// direction, the arrow jumps to the tile beside that m_asPipeInfo entry's
						// out tile, in iPipeOutDir.
						if(m_asTile[iTmp2, iTmp].iD1_34 > 0 && m_asTile[iTmp2, iTmp].iD1_1 == iNextDir)
						{
							iPosX = m_asPipeInfo[m_asTile[iTmp2, iTmp].iD1_34].iPipeOutTileX;
							iPosY = m_asPipeInfo[m_asTile[iTmp2, iTmp].iD1_34].iPipeOutTileY;
							switch(m_asPipeInfo[m_asTile[iTmp2, iTmp].iD1_34].iPipeOutDir)
							{
								case 1: iTmp = iPosX; iTmp2 = iPosY+1; break;
								case 2: iTmp = iPosX; iTmp2 = iPosY-1; break;
								case 3: iTmp = iPosX-1; iTmp2 = iPosY; break;
								case 4: iTmp = iPosX+1; iTmp2 = iPosY; break;
							}
						}
						
						// The arrow is drawn on its current tile before moving on. It is hidden
						// once it reaches a block tile whose i1W_5 is not 1, and after that the
						// loop no longer moves it because it is inactive.
						if(BM_IsBlockTile(stTmp.iPosy, stTmp.iPosx) == false || m_asTile[stTmp.iPosy, stTmp.iPosx].i1W_5 == 1)
						{
							m_v3SetValue.Set(stTmp.iPosx * TILE_SIZE, -stTmp.iPosy * TILE_SIZE, 1f);
							m_agoTileDirArrow[i].transform.localPosition = m_v3SetValue;

							switch(iNextDir)
							{
								case 1: m_v3SetValue.Set(0f, 0f, 0f); break;
								case 2: m_v3SetValue.Set(0f, 0f, -180f); break;
								case 3: m_v3SetValue.Set(0f, 0f, -90f); break;
								case 4: m_v3SetValue.Set(0f, 0f, -270f); break;
							}
							m_agoTileDirArrow[i].transform.localRotation = Quaternion.Euler(m_v3SetValue);
							m_agoTileDirArrow[i].SetActive(true);
						}
						else
						{
							m_agoTileDirArrow[i].SetActive(false);
						}

						stTmp.iPosx = iTmp;
						stTmp.iPosy = iTmp2;
						m_asTileDirArrow[i] = stTmp;
					}
				}
			}
		}
	}

	/// <summary>
	/// Drives the hint cycle through iCheckHintCnt: values 1 to 9 scan rows, higher values wait for
	/// the display, and -1 or 0 leave it idle. Any blocking condition resets the hint and sets the
	/// count to 0.
	/// </summary>
	private void Process_CheckCookieHint()
	{
		int iRool, iCool, iDir, iPX, iPY, iTmpX, iTmpY, iCnt, iMvX, iMvY, iHintCnt;
		bool bExit;
		float fPosX, fPosY, fRotCookie;

		if(bPlayGame == false)
		{
			// 게임 시작이 아니라면 끝낸다..
			return;
		}

		if(m_bTimeAttack == true)
		{
			return;
		}

		if(m_bMovingMap == false && iCheckHintCnt > 0)
		{
			// 스폰블록이 없어졌을때가 되어야 힌트 처리를 한다..
			if(Check_DontMoveCookie(8) == false || m_bNoMoveNoShow == false || m_lUsingCharOrder.Count != 0 || m_iAutoMatchingCnt != 0 || bShowtimePlay == true)
			{
				Init_CookieHint();
				iCheckHintCnt = 0;
				return;
			}

			// While rows are still being scanned, an empty or non-moving cookie tile that
			// Process_SpawnBlock fills cancels the cycle. The break leaves only the column loop,
			// so later rows are still passed to Process_SpawnBlock.
			if(iCheckHintCnt <= 9)
			{
				// 스폰블록 처리를 지양해 본다..
				bExit = true;
				for(iRool=m_iStartTile2; iRool<m_iStartTile2+9; ++iRool)
				{
					for(iCool=m_iStartTile1; iCool<m_iStartTile1+9; ++iCool)
					{
						if(m_acCookie[iRool, iCool] != null)
						{
							if(BM_IsMovingCookieTile(iRool, iCool) == true)
							{
								continue;
							}
						}
						if(BM_IsBlockTile(iRool, iCool) == false && BM_IsCookieTile(iRool, iCool) == true && IsComingCookie(iRool, iCool) == false)
						{
							if(Process_SpawnBlock(iRool, iCool, false) == true)
							{
								bExit = false;
								break;
							}
						}
					}
				}

				if(bExit == false)
				{
					// 힌트 작업 끝..
					Init_CookieHint();
					iCheckHintCnt = 0;
					return;
				}
			}

			if(iCheckHintCnt <= 9)
			{
				BM_CheckCookieHint(iCheckHintCnt);
			}

			// Once a hint exists, the count keeps rising past 9 while up to 5 seconds go by.
			// BM_CheckCookieHint is then no longer called, so m_sCookieHint is kept as it is. For
			// example, a hint found at count 9 waits through counts 10, 11 and so on.
			if(m_sCookieHint.iCookieHintSpecialType != 0)
			{
				if(bShowCookieHint == false && bShowtimePlay == false)
				{
					fShowCookieHintTime += Time.deltaTime;
					if(fShowCookieHintTime < 5f)
					{
						iCheckHintCnt++;
						return;
					}
				}

				// -1 stops the cycle after the hint is shown, until iCheckHintCnt is set above 0
				// again.
				iCheckHintCnt = -1;

				switch(iShowtimeType)
				{
					case 0:
						if(m_sCookieHint.iCookieHintSpecialType == 0)
						{
							iCheckHintCnt = -1;
							fShowCookieHintTime = 0f;
							bShowCookieHint = false;
						}
						else
						{
							bShowCookieHint = true;
							// The move animation runs on the source cookie at (X, Y).
							StartCoroutine(m_acCookie[m_sCookieHint.iCookieHintY, m_sCookieHint.iCookieHintX].BM_HintMoveCookie());
							iMvX = m_sCookieHint.iCookieHintMvX;
							iMvY = m_sCookieHint.iCookieHintMvY;
							iHintCnt = 0;
							// Walks the 5x5 mask. Each marked cell maps to the board cell (iMvX +
							// iCool - 2, iMvY + iRool - 2). For example, [1,2] with a destination
							// of (4,5) gives column 4, row 4.
							for(iRool=0; iRool<5; ++iRool)
							{
								for(iCool=0; iCool<5; ++iCool)
								{
									iPX = iCool - 2;
									iPY = iRool - 2;
									iDir = iMvX + iPX;
									iCnt = iMvY + iPY;
									if(m_sCookieHint.abCookieHint[iRool, iCool] == false)
									{
										continue;
									}

									// An effect is placed on every side of a marked cell whose
									// neighbour is off the mask or unmarked, so the effects
									// outline the marked region. Two vertically adjacent cells get
									// six effects.
									for(int i=1; i<=4; ++i)
									{
										bExit = false;

										switch(i)
										{
											default: iTmpX = iCool; iTmpY = iRool + 1; break;
											case 2: iTmpX = iCool; iTmpY = iRool - 1; break;
											case 3: iTmpX = iCool - 1; iTmpY = iRool; break;
											case 4: iTmpX = iCool + 1; iTmpY = iRool; break;
										}

										if(iTmpX < 0 || iTmpX >= 5)
										{
											bExit = true;
										}
										if(iTmpY < 0 || iTmpY >= 5)
										{
											bExit = true;
										}

										if(bExit == false)
										{
											if(m_sCookieHint.abCookieHint[iTmpY, iTmpX] == false)
											{
												bExit = true;
											}
										}
										
										if(bExit == true)
										{
											// 힌트 이펙트 처리.
											goCookieHint[iHintCnt]
												= GameObject.Instantiate(m_agoIngameEffect[15]) as GameObject;
											goCookieHint[iHintCnt].transform.parent = trCookieRoot;
											switch(i)
											{
												#region Direction
												// The coordinate system is different from each other.
												// So you have to move to go back and forth as well as go up and down.
												default: 
													// top
													fPosX = iDir * TILE_SIZE;
													fPosY = -iCnt * TILE_SIZE - 37;
													fRotCookie = 0f;
													break;

												case 2: 
													// down
													fPosX = iDir * TILE_SIZE;
													fPosY = -iCnt * TILE_SIZE + 37;
													fRotCookie = 0f;
													break;

												case 3: 
													// left
													fPosX = iDir * TILE_SIZE - 37;
													fPosY = -iCnt * TILE_SIZE;
													fRotCookie = 90f;
													break;

												case 4: 
													// right
													fPosX = iDir * TILE_SIZE + 37;
													fPosY = -iCnt * TILE_SIZE;
													fRotCookie = 90f;
													break;
												#endregion
											}
											goCookieHint[iHintCnt].transform.localPosition = new Vector3(fPosX, fPosY, 0f);
											// Sides 3 and 4 are turned 90 degrees to lie along the
											// vertical edges.
											goCookieHint[iHintCnt].transform.Rotate(0f, 0f, fRotCookie);
											goCookieHint[iHintCnt].GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = PARTICLE_SORTINGORDER_S;
											// Effects start one after another, 0.2 seconds apart;
											// the third effect (index 2) starts after 4/10f, which
											// is 0.4 seconds.
											goCookieHint[iHintCnt].GetComponent<ParticleSystem>().startDelay = iHintCnt * 2 / 10f;

											++iHintCnt;
										}
									}
								}
							}
						}
						break;
				}
			}
			else
			{
				// Row 9 gave no hint, so the board is shuffled instead. This only happens when
				// iShowtimeType is 0.
				if(iCheckHintCnt == 9)
				{
					// 힌트 쿠키가 없어 섞기를 시도한다..
					switch(iShowtimeType)
					{
						case 0:
							// 섞어보기..
							BM_SetShowtime(1, true);

							Init_CookieHint();
							iCheckHintCnt = -1;
							Invoke("Process_Shuffling", 0f);
							break;
					}
				}
				else
				{
					// A row without a hint moves the scan to the next row.
					iCheckHintCnt++;
				}
			}
		}
	}

	/// <summary>
	/// Works only for mission kind 0, an ordinary cookie (kind below 64 with no special type)
	/// inside the play area, a game that has not ended and a boss gauge above 0. It sends a pooled
	/// copy of the cookie from its tile to the boss character.
	/// </summary>
	private void BM_BossCharGetDamage(BM_cCookie cSelCookie)
	{
		Vector3 v3Pos;
		float fX, fY;
		int iGetCookieScoreGap, iTmpKnd;
		BM_cCookie cCookie = null;
		GameObject goCookie;

		if(m_iMissionKind != 0)
		{
			// 일반스테이지가 아니면
			return;
		}
		if((int)cSelCookie.eMyKind >= 64 || GetCookieSpecialType(cSelCookie.eMyKind) != eSCOOKIE_NONE)
		{
			// 특수쿠키는 보스HP에 영향을 주지 않는다.
			return;
		}
		if(cSelCookie.iCol < m_iStartTile1 || cSelCookie.iCol >= m_iStartTile1+9)
		{
			// X축 범위 밖..
			return;
		}
		if(cSelCookie.iRow < m_iStartTile2 || cSelCookie.iRow >= (m_iStartTile2+9))
		{
			// Y축 범위 밖..
			return;
		}
		if(iGameEnd != 0)
		{
			// 게임이 이미 끝난 관계로..
			return;
		}
		if(sIngameBossChar.iBossGage <= 0)
		{
			return;
		}

		// 실제 데미지 처리는 UI이펙트 쿠키처리 완료중..
		// HP깍는 타이밍은 실제 이펙트 처리후 실시한다.
		iTmpKnd = (int)GetCookieColor(cSelCookie.eMyKind) + 1;
		goCookie = m_opCookie.OPool_NewItem();
		cCookie = goCookie.GetComponent<BM_cCookie>();
		goCookie.transform.parent = trCharCam;
		goCookie.transform.localScale = new Vector3(1f, 1f, 1f);
		goCookie.transform.localPosition = new Vector3((cSelCookie.iCol * TILE_SIZE), -cSelCookie.iRow * TILE_SIZE, 0f);
		goCookie.layer = (int)BM_eLayer.CHAR;
		goCookie.tag = "Cookie";
		cCookie.iRow = cSelCookie.iRow;
		cCookie.iCol = cSelCookie.iCol;
		cCookie.eMyKind = cSelCookie.eMyKind;
		cCookie.eMyShuffleKind = cSelCookie.eMyKind;
		cCookie.SetSpriteRendererValue();
		cCookie.sprrdrCookie.sprite = m_asprCookies[iTmpKnd-1];
		cCookie.sprrdrCookie.sortingOrder = 21;

		// 쿠키 방패 제거..
		goCookie.transform.GetChild(0).transform.parent = cCookie.transform;
		goCookie.transform.GetChild(0).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		goCookie.transform.GetChild(0).transform.localPosition = Vector3.zero;
		goCookie.transform.GetChild(0).gameObject.layer = goCookie.layer;

		// Converts the tile to a position in the character camera's space, so the copy starts
		// where the original appears on screen.
		fX = BM_PosCookie2Char(0, cCookie.iCol, 0);
		fY = BM_PosCookie2Char(1, cCookie.iRow, 0);
		cCookie.trCookie.localPosition = new Vector3(fX, fY, 0f);

		v3Pos = sIngameBossChar.goCharacter.transform.localPosition;
		fX = v3Pos.x;
		// The target sits AdjustCookieCharUIPosGap(3), which is 90 units, above the boss
		// character's local y.
		fY = sIngameBossChar.goCharacter.transform.localPosition.y + (AdjustCookieCharUIPosGap(3));

		iGetCookieScoreGap = 1;
		// As the existing comment says, the HP reduction happens after this effect finishes.
		StartCoroutine(BM_CoFlyCookie(goCookie, cCookie, -1, 0, 0, iGetCookieScoreGap, fX, fY));
	}

	public void CharGageUp(BM_cCookie cSelCookie)
	{
	}

	#region Function
	/// <summary>
	/// Kind 0 converts a column to x and kind 1 converts a row to y, both corrected by the camera
	/// offset. The result is scaled by CHAR_TILE_SIZE_RTO, fGap is added, and the cast truncates it
	/// toward zero, so -12.7 becomes -12. Any other kind gives the truncated fGap.
	/// </summary>
	private float BM_PosCookie2Char(int iKnd, int iTileVale, float fGap)
	{
		float fResultPos = 0;

		switch(iKnd)
		{
			case 0:
				fResultPos = iTileVale * TILE_SIZE + AdjustCookieCharUIPosGap(0);
				break;
			case 1:
				fResultPos = -iTileVale * TILE_SIZE + AdjustCookieCharUIPosGap(1) - 114;
				break;
		}

		fResultPos = (int)(fResultPos * CHAR_TILE_SIZE_RTO + fGap);
		return fResultPos;
	}

	/// <summary>
	/// Kinds 0 and 1 subtract Camera.main's local x or y. Kind 3 returns 26 + 64 = 90, and every
	/// other kind returns 0.
	/// </summary>
	private float AdjustCookieCharUIPosGap(int iKnd)
	{
		float fResultPos = 0;
		switch(iKnd)
		{
			case 0:
				Vector3 v3TmpPos = Camera.main.transform.localPosition;
				fResultPos = -v3TmpPos.x;
				break;
			case 1:
				fResultPos = -Camera.main.transform.localPosition.y - 140;		// 140 : UI safeArea
				break;
			case 2:
				break;
			case 3:
				fResultPos += 26;
				fResultPos += 64;
				break;
			case 4:
				break;
			case 5:
				fResultPos = -0;
				break;
		}

		return fResultPos;
	}

	// Quad Bezier
	private Vector2 Bezier3(Vector2 p1, Vector2 p2, Vector2 p3, float mu)
	{
		// Quadratic Bézier: (1-mu)² p1 + 2(1-mu)mu p2 + mu² p3. mu 0 gives p1, mu 1 gives p3, and
		// mu 0.5 gives 0.25 p1 + 0.5 p2 + 0.25 p3.
		float t = mu * mu;
		float s = 1f - mu;
		float r = s * s;

		Vector2 vReturn;
		vReturn.x = p1.x * r + 2 * p2.x * s * mu + p3.x * t;
		vReturn.y = p1.y * r + 2 * p2.y * s * mu + p3.y * t;
		return vReturn;
	}
	#endregion
}
