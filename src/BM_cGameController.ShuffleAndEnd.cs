/*
 * Drives three parts of the cookie puzzle: the boss character's random idle wandering, the board
 * shuffle that redeals plain cookie colours, and the end-of-game showtime that fires leftover
 * special cookies and converts leftover moves. Every board scan covers a 9x9 window whose top-left
 * tile is row m_iStartTile2, column m_iStartTile1. The shuffle and end-game code keep their
 * progress in the shared counter iShowtimeCnt and re-enter themselves with Invoke by method name
 * or through a coroutine. The end-game path runs showtime type 2, may switch to type 3 while moves
 * remain, and returns to type 2 from the coroutine, before Invoke_WaitGameEnd3 closes the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// BM_cGameController Cookie Puzzle Controller.
/// </summary>
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//############################################
	// # 보스의 자동 이동 처리
	//############################################
	void BM_Process_BossAutoMove()
	{
		// 보스의 이동처리.
		//=======================
		if ( sIngameBossChar.goCharacter == null ||
			sIngameBossChar.bUsingSkill || sIngameBossChar.bReadySkill ||
			m_bBossDie )
		{
			return;
		}

		// The boss cycle is driven by iCharProcessCnt: at 0 a new action is drawn, while walking
		// the counter is frozen until the target is reached, and otherwise it counts up and wraps
		// back to 0 to draw again.
		Transform trCharObject = sIngameBossChar.goCharacter.transform;
		float fMoveTime;
		Vector3 v3Nor;

		if ( sIngameBossChar.iCharProcessCnt == 0 )
		{
			int iRandVal = UnityEngine.Random.Range( 0, 100 );
			// Range(0, 100) yields 0..99, so iRandVal / 50 is 0 or 1 with equal odds and the
			// default branch is not reached by these values.
			switch ( iRandVal / 50 )
			{
				case 0:	// 가만히 있음.
					sIngameBossChar.bWalk = false;
					if ( sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState !=
						BM_eCharAnimState.eIDLE )
					{
						sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState =
							BM_eCharAnimState.eIDLE;
					}
					break;
				case 1:	// 걸어서 가까운.
					sIngameBossChar.bWalk = true;
					if ( sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState !=
						BM_eCharAnimState.eWALK )
					{
						sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState =
							BM_eCharAnimState.eWALK;
					}
					// Only x is random, between MIN_CHAR_MOVEX and MAX_CHAR_MOVEX; the target row
					// is always POSY_CHAR.
					sIngameBossChar.v3CharMvPos = new Vector3( UnityEngine.Random.Range( MIN_CHAR_MOVEX, MAX_CHAR_MOVEX ), POSY_CHAR, 0 );
					break;
				default:
					break;
			}
		}
		else
		{
			if ( sIngameBossChar.bWalk )
			{
				// The step length is 40 * deltaTime, e.g. about 0.67 units per frame at 60 fps, so
				// walking speed does not depend on frame rate.
				fMoveTime = (2 * Time.deltaTime) * 20;
				v3Nor = (sIngameBossChar.v3CharMvPos - trCharObject.localPosition).normalized;//목표 위치를 향해 정규화된 벡터 구함
				// The texture is mirrored when the target lies to the left (negative x direction)
				// and shown unflipped otherwise.
				if ( v3Nor.x < 0 )
					sIngameBossChar.goCharacter.transform.Find( "AnimObject" ).GetComponent<UITexture>().flip = UIBasicSprite.Flip.Horizontally;
				else
					sIngameBossChar.goCharacter.transform.Find( "AnimObject" ).GetComponent<UITexture>().flip = UIBasicSprite.Flip.Nothing;

				// 이동할 양이 주어진 시간보다 작다면 그 위치에 멈춘다.
				if ( (sIngameBossChar.v3CharMvPos - trCharObject.localPosition).magnitude <= fMoveTime )
				{
					// Snapping to the target when it is within one step keeps the boss from
					// overshooting and jittering around it.
					trCharObject.localPosition = sIngameBossChar.v3CharMvPos;	// 위치 이동
					// -1 becomes 0 after the increment below, so the very next call draws a new
					// action.
					sIngameBossChar.iCharProcessCnt = -1;
				}
				else
				{
					trCharObject.localPosition += (v3Nor * fMoveTime);	// 위치 이동
					if ( sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState !=
					BM_eCharAnimState.eWALK )
					{
						sIngameBossChar.goCharacter.transform.GetChild( 0 ).GetComponent<BM_cAnimCharacter>().eCharAnimState =
							BM_eCharAnimState.eWALK;
					}
					// Returning here skips the counter increment, so a walk lasts as long as it
					// takes to arrive rather than a fixed number of calls.
					return;
				}
			}
		}

		sIngameBossChar.iCharProcessCnt++;
		// After an idle decision the counter runs through 1..150 and then wraps to 0, so the boss
		// idles for 150 calls before the next draw.
		if ( sIngameBossChar.iCharProcessCnt > 150 )
			sIngameBossChar.iCharProcessCnt = 0;
	}
	/// <summary>
	/// Runs the shuffle as three stages keyed by iShowtimeCnt, each rescheduling itself with
	/// Invoke: 0 gathers plain cookies to the board centre, 1 waits for them to arrive, deals new
	/// colours and sends them back, and 2 waits for the return and ends the showtime.
	/// </summary>
	void Process_Shuffling()
	{
		switch ( iShowtimeCnt )
		{
			case 0:	//첫 진입 시.
			{
				// Index 4 is the middle of the 9-wide window, so every gathered cookie flies to
				// the centre tile; e.g. m_iStartTile1 = 2 gives x = 6 * TILE_SIZE. Rows grow
				// downward, hence the negative y.
				float fMoveX = (m_iStartTile1 + 4) * TILE_SIZE;
				float fMoveY = (-(m_iStartTile2 + 4) * TILE_SIZE);
				int iKind;

				// The event texture is cleared before the first text image is set; it then scales
				// in over SKILL_EF_BG_BLACK_TIME and is placed at (0, -120) with zero move time.
				MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture( null, null );
				MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture( m_asprTextImage[0] );

				MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureScale( new Vector3( 0f, 0f, 0f ), new Vector3( 1f, 1f, 1f ),
					SKILL_EF_BG_BLACK_TIME );

				MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureMove( MonoSingleton<BM_cUI_Ingame>.Instance.goEventTexture.transform.localPosition,
					new Vector3(0,-120, 0 ), 0f );

				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 404, 0.0f, false );

				//더이상 셔플할거 남지 않았으면 셔플 중지.
				m_bCheckShuffling = BM_CheckNoMatchingCookie( 1 );

				// m_bCheckShuffling is computed while the colours are still intact; when true,
				// stage 1 accepts the first complete deal without requiring a hint.
				for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
				{
					for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
					{
						if ( m_acCookie[i, j] != null )
						{
							if ( BM_IsMovingCookieTile( i, j ) )
							{
								// Special cookies and water drops keep their tiles; only plain
								// cookies on moving tiles are gathered.
								iKind = GetCookieSpecialType( m_acCookie[i, j].eMyKind );
								if ( iKind != 0 )	//스페셜 쿠키 제외.
									continue;
								if ( m_acCookie[i, j].eMyKind == BM_eCookieKind.WATERDROP )	//물방울 제외.
									continue;

								StartCoroutine( m_acCookie[i, j].BM_ShowtimeMoveCookie( 2, i, j, fMoveX, fMoveY ) );
								m_acCookie[i, j].SetSpriteRendererValue();

								// Gathered cookies drop to sorting order 0 for the show; stage 2
								// restores COOKIE_SORTINGORDER_S.
								m_acCookie[i, j].sprrdrCookie.sortingOrder = 0;
							}
						}
					}
				}

				iShowtimeCnt = 1;
				// Invoke resolves the method by its string name, so renaming Process_Shuffling
				// without updating these strings silently stops the stages.
				Invoke( "Process_Shuffling", 0.5f );

				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 1, 0f, false );

				break;
			}
			case 1:	//이동 완료까지 대기.
			{
				// Polls every 0.1 s until no cookie in the window reports bMoving.
				bool bMove = false;
				for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
				{
					for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
					{
						if ( m_acCookie[i, j] != null )
						{
							if ( m_acCookie[i, j].bMoving )
							{
								bMove = true;
								break;
							}
						}
					}
					if ( bMove )
						break;
				}

				if ( bMove )
				{
					Invoke( "Process_Shuffling", 0.1f );
				}
				else
				{
					int iKind, iX, iY, iRandKind;
					bool bLeftDir = false;
					bool bFullSlot = false;	//전부 소진 됐는지 체크.

					// Up to 100 deal attempts. Each attempt rebuilds the colour counts from
					// eMyShuffleKind, which is only written at the end of this stage, so every
					// attempt starts from the same totals.
					for ( int iTryCnt = 0; iTryCnt < 100; iTryCnt++ )
					{
						bFullSlot = false;

						iRandKind = 0;
						int iChkCnt = 0;
						int iFindCnt;

						//모두 default로 초기화.
						for ( int i = 0; i < 9; i++ )
						{
							for ( int j = 0; j < 9; j++ )
							{
								// m_abChkShuffling is window-relative (0..8 in each axis) and
								// marks the tiles dealt in the current attempt.
								m_abChkShuffling[i, j] = false;
							}
						}

						for ( int j = 0; j < SPAWNRATIO_W; j++ )
						{
							m_aiChkShufflingCnt[j] = 0;
						}

						//쿠키 그룹핑.
						for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
						{
							for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
							{
								if ( m_acCookie[i, j] != null )
								{
									if ( BM_IsMovingCookieTile( i, j ) )
									{
										iKind = GetCookieSpecialType( m_acCookie[i, j].eMyShuffleKind );
										if ( iKind != 0 )	//스페셜 쿠키 제외.
											continue;
										if ( m_acCookie[i, j].eMyKind == BM_eCookieKind.WATERDROP )	//물방울 제외.
											continue;

										// The colour index from GetCookieColor is used directly as
										// the count slot, and slot k is later written back as kind
										// k + 1, so kinds and colour indices differ by one.
										BM_eCookieColor eCLRKind = GetCookieColor( m_acCookie[i, j].eMyShuffleKind );

										// Setting NOTHING frees the tile for dealing; tiles not
										// cleared here are never overwritten by the deal.
										m_acCookie[i, j].eMyKind = BM_eCookieKind.NOTHING;
										m_aiChkShufflingCnt[(int)eCLRKind]++;

										iChkCnt++;
									}
								}
							}
						}

						// Deals one cookie per counted tile, always taking the lowest colour index
						// that still has a count; iRandKind is not reset between cookies because
						// counts only decrease.
						for ( int i = 0; i < iChkCnt; i++ )
						{
							iFindCnt = 0;
							//그룹핑 된 쿠키들 위에서부터 탐색해서 셔플 채우기. 
							m_iRunCnt = 0;
							m_bRunCntCheck = true;
							while ( true )
							{
								if ( BM_CheckWhileCnt() )
									break;
								if ( iRandKind >= SPAWNRATIO_W )
									break;
								if ( m_aiChkShufflingCnt[iRandKind] > 0 )
									break;

								iRandKind++;
							}

							if ( iRandKind >= SPAWNRATIO_W )
								break;

							// A random start tile and direction spread colours across the board;
							// the scan wraps row by row, forward or backward, through the 9x9
							// window.
							if ( UnityEngine.Random.Range( 0, 100 ) > 50 )
								bLeftDir = true;
							else
								bLeftDir = false;

							iX = UnityEngine.Random.Range( m_iStartTile1, m_iStartTile1 + 9 );
							iY = UnityEngine.Random.Range( m_iStartTile2, m_iStartTile2 + 9 );

							m_iRunCnt = 0;
							m_bRunCntCheck = true;
							while ( true )
							{
								if ( BM_CheckWhileCnt() )
									break;
								if ( m_acCookie[iY, iX] != null )
								{
									if ( m_acCookie[iY, iX].eMyKind == BM_eCookieKind.NOTHING )
									{
										m_acCookie[iY, iX].eMyKind = (BM_eCookieKind)(iRandKind + 1);
										// A colour is kept only if Check_CookieMathching returns 0
										// for the tile, so the dealt board starts without a ready
										// match; otherwise the tile is freed again and the scan
										// moves on.
										if ( Check_CookieMathching( iY, iX, 0, false ) == 0 )
										{
											m_abChkShuffling[(iY - m_iStartTile2), (iX - m_iStartTile1)] = true;
											m_aiChkShufflingCnt[iRandKind]--;

											break;
										}
										else
										{
											m_acCookie[iY, iX].eMyKind = BM_eCookieKind.NOTHING;
										}
									}
								}

								iFindCnt++;
								// More than 81 probes (one full pass of the window plus one)
								// without a legal tile set bFullSlot, which marks this attempt as
								// failed and retried, although the remaining cookies of this
								// attempt still try to deal.
								if ( iFindCnt > 81 )
								{
									bFullSlot = true;
									break;
								}

								if ( bLeftDir )
								{
									iX--;
									if ( iX < m_iStartTile1 )
									{
										iX = m_iStartTile1 + 9 - 1;
										iY--;
										if ( iY < m_iStartTile2 )
										{
											iY = m_iStartTile2 + 9 - 1;
										}
									}
								}
								else
								{
									iX++;
									if ( iX >= m_iStartTile1 + 9 )
									{
										iX = m_iStartTile1;
										iY++;
										if ( iY >= m_iStartTile2 + 9 )
										{
											iY = m_iStartTile2;
										}
									}
								}
							}
						}
						

						//모두 소진되지 않았다면,
						if ( !bFullSlot )
						{
							// A complete deal is accepted at once when m_bCheckShuffling is true;
							// otherwise hints for kinds 1..9 are computed, and the deal is kept
							// only if BM_CheckCookieHint leaves a nonzero iCookieHintSpecialType.
							// If all 100 attempts complete without such a hint, the last deal
							// stands.
							if ( m_bCheckShuffling)
								break;
							
							for ( iKind = 1; iKind <= 9; iKind++ )
							{
								BM_CheckCookieHint( iKind );

							}
							
							if ( m_sCookieHint.iCookieHintSpecialType != 0 )
							{
								break;
							}
						}
					}

					//끝내 다 놓지 못했다면, 남은 쿠키를 빈 자리에 그대로 채운다.
					if ( bFullSlot )
					{
						// Fallback after 100 attempts ending in an incomplete deal: the leftover
						// counts are poured into the free tiles in colour order with no match
						// check, so every gathered cookie still gets a colour.
						iRandKind = 0;
						for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
						{
							for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
							{
								if ( m_acCookie[i, j] != null && m_acCookie[i, j].eMyKind == BM_eCookieKind.NOTHING )
								{
									while ( m_aiChkShufflingCnt[iRandKind] <= 0 )
										iRandKind++;

									m_acCookie[i, j].eMyKind = (BM_eCookieKind)(iRandKind + 1);
									m_aiChkShufflingCnt[iRandKind]--;
									m_abChkShuffling[(i - m_iStartTile2), (j - m_iStartTile1)] = true;
								}
							}
						}
					}

					// Only tiles dealt in the final attempt are marked. Their sprite is indexed by
					// kind - 1, and eMyShuffleKind is synced so the next shuffle counts the new
					// colours.
					for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
					{
						for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
						{
							if ( m_abChkShuffling[(i - m_iStartTile2), (j - m_iStartTile1)] )
							{
								m_acCookie[i, j].SetSpriteRendererValue();
								m_acCookie[i, j].sprrdrCookie.sprite = m_asprCookies[(int)(m_acCookie[i, j].eMyKind - 1)];
								m_acCookie[i, j].eMyShuffleKind = m_acCookie[i, j].eMyKind;
							}
						}
					}

					float fMoveX, fMoveY;
					for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
					{
						for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
						{
							if ( m_abChkShuffling[(i - m_iStartTile2), (j - m_iStartTile1)] )
							{
								// Each dealt cookie flies back from the centre to its own tile
								// position.
								fMoveX = j * TILE_SIZE;
								fMoveY = (-i * TILE_SIZE);

								StartCoroutine( m_acCookie[i, j].BM_ShowtimeMoveCookie( 2, i, j, fMoveX, fMoveY ) );
							}
						}
					}

					iShowtimeCnt = 2;
					// The event text scales back out while the cookies return; stage 2 then starts
					// 0.5 s later.
					MonoSingleton<BM_cUI_Ingame>.Instance.BM_EventTextureScale( new Vector3( 1f, 1f, 1f ), new Vector3( 0f, 0f, 0f ),
						SKILL_EF_BG_BLACK_TIME );

					Invoke( "Process_Shuffling", 0.5f );
				}
				
				break;
			}
			case 2:	//이동 완료까지 대기.
			{
				// Same 0.1 s polling wait as stage 1, this time for the return flight.
				bool bMove = false;
				for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
				{
					for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
					{
						if ( m_acCookie[i, j] != null )
						{
							if ( m_acCookie[i, j].bMoving )
							{
								bMove = true;
								break;
							}
						}
					}
					if ( bMove )
						break;
				}

				if ( bMove )
				{
					Invoke( "Process_Shuffling", 0.1f );
				}
				else
				{
					int iKind;

					for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
					{
						for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
						{
							if ( m_acCookie[i, j] != null )
							{
								if ( BM_IsMovingCookieTile( i, j ) )
								{
									iKind = GetCookieSpecialType( m_acCookie[i, j].eMyKind );
									if ( iKind != 0 )	//스페셜 쿠키 제외.
										continue;

									m_acCookie[i, j].SetSpriteRendererValue();
									m_acCookie[i, j].sprrdrCookie.sortingOrder = COOKIE_SORTINGORDER_S;
								}
							}
						}
					}

					// Resets the hint counter and ends the showtime. The return value of
					// BM_CheckNoMatchingCookie(0) is discarded, since type 0 always returns true.
					iCheckHintCnt = 0;

					MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture( null, null );
					BM_SetShowtime( 0, false );
					// 더이상 셔플할거 남지 않았으면 셔플 중지.
					BM_CheckNoMatchingCookie( 0 );
				}
				break;
			}
		}
	}

	/// <summary>
	/// For iType 1, returns true when no tracked colour has three or more cookies on moving tiles,
	/// or when no three-cell line through a moving tile passes BM_ShufflingCheckPos. Any other
	/// iType refreshes m_aiShufflingCookieKindCnt and returns true.
	/// </summary>
	private bool BM_CheckNoMatchingCookie( int iType )
	{
		//쿠키의 색상 별로 카운트 리셋.
		for ( int i = 0; i < m_iCookieColorCnt + 1; i++ )	// NONE 포함이므로 +1
		{
			m_aiShufflingCookieKindCnt[i] = 0;
			
			// m_aiCookieKindData[i] holds colour index + 1, and 0 leaves the slot unused at count
			// 0; e.g. a value of 3 counts cookies whose colour index is 2.
			if ( m_aiCookieKindData[i] > 0 )
			{
				for ( int k = m_iStartTile2; k < m_iStartTile2 + 9; k++ )
				{
					for ( int l = m_iStartTile1; l < m_iStartTile1 + 9; l++ )
					{
						if ( m_acCookie[k, l] != null )
						{
							if ( BM_IsMovingCookieTile( k, l ) ) {
								BM_eCookieColor eCLRKind = GetCookieColor( m_acCookie[k, l].eMyKind );

								// 현재 순환 중인 쿠키 종류와 일치하면 카운트 +1
								if ( (int)eCLRKind == m_aiCookieKindData[i] - 1 ) 
								{
									m_aiShufflingCookieKindCnt[i]++;
								}
							}
						}
					}
				}
			}
		}

		bool bCheckShuffling = true;
		for ( int k = 0; k < m_iCookieColorCnt + 1; k++ )	// NONE 포함이므로 +1
		{
			//쿠키 슬롯이 비 었거나 2, 2, 2, 2, 2, 2 로 분포되지 않았다면,
			if ( m_aiShufflingCookieKindCnt[k] >= 3 )
			{
				bCheckShuffling = false;
				break;
			}
		}

		//어떻게 배치해도 셔플이 불가피한 경우가 있는지 체크.
		if ( !bCheckShuffling )
		{
			// With some colour at 3 or more, the result stays true only if none of the six lines
			// checked per moving tile (three horizontal, three vertical) passes; each break leaves
			// only the column loop, and the row loop stops on the flag below.
			bCheckShuffling = true;
			for ( int k = m_iStartTile2; k < m_iStartTile2 + 9; k++ )
			{
				for ( int l = m_iStartTile1; l < m_iStartTile1 + 9; l++ )
				{
					if ( m_acCookie[k, l] != null )
					{
						if ( BM_IsMovingCookieTile( k, l ) ) {
							if ( BM_ShufflingCheckPos( k, l - 2, k, l - 1, k, l ) )
							{
								bCheckShuffling = false;
								break;
							}
							if ( BM_ShufflingCheckPos( k, l - 1, k, l, k, l + 1 ) )
							{
								bCheckShuffling = false;
								break;
							}
							if ( BM_ShufflingCheckPos( k, l, k, l + 1, k, l + 2 ) )
							{
								bCheckShuffling = false;
								break;
							}
							if ( BM_ShufflingCheckPos( k - 2, l, k - 1, l, k, l ) )
							{
								bCheckShuffling = false;
								break;
							}
							if ( BM_ShufflingCheckPos( k - 1, l, k, l, k + 1, l ) )
							{
								bCheckShuffling = false;
								break;
							}
							if ( BM_ShufflingCheckPos( k, l, k + 1, l, k + 2, l ) )
							{
								bCheckShuffling = false;
								break;
							}
						}
					}
				}
					
				if ( !bCheckShuffling )
					break;
			}
		}
		

		if ( iType == 1 )
		{
			if ( bCheckShuffling )
			{
				return true;
			}
			else
				return false;
		}
		else
			return true;
	}
	/// <summary>
	/// Checks one candidate line of three cells. All three must lie inside the window, be non-block
	/// batch tiles and hold a cookie, and then at least one of eight fixed neighbours must hold a
	/// cookie on a moving tile.
	/// </summary>
	private bool BM_ShufflingCheckPos( int iChkY1, int iChkX1, int iChkY2, int iChkX2, int iChkY3, int iChkX3 )
	{
		//파라미터 체크.
		if ( iChkX1 < m_iStartTile1 || iChkX1 >= m_iStartTile1 + 9 )
			return false;
		if ( iChkY1 < m_iStartTile2 || iChkY1 >= m_iStartTile2 + 9 )
			return false;
		if ( iChkX2 < m_iStartTile1 || iChkX2 >= m_iStartTile1 + 9 )
			return false;
		if ( iChkY2 < m_iStartTile2 || iChkY2 >= m_iStartTile2 + 9 )
			return false;
		if ( iChkX3 < m_iStartTile1 || iChkX3 >= m_iStartTile1 + 9 )
			return false;
		if ( iChkY3 < m_iStartTile2 || iChkY3 >= m_iStartTile2 + 9 )
			return false;

		if ( BM_IsBlockTile( iChkY1, iChkX1 ) ||
			!BM_IsBatchCookieTile( iChkY1, iChkX1 ) ||
			m_acCookie[iChkY1, iChkX1] == null )
			return false;
		if ( BM_IsBlockTile( iChkY2, iChkX2 ) ||
			!BM_IsBatchCookieTile( iChkY2, iChkX2 ) ||
			m_acCookie[iChkY2, iChkX2] == null )
			return false;
		if ( BM_IsBlockTile( iChkY3, iChkX3 ) ||
			!BM_IsBatchCookieTile( iChkY3, iChkX3 ) ||
			m_acCookie[iChkY3, iChkX3] == null )
			return false;

		int iX = 0, iY = 0;
		// The eight probes are left of, above and below the first cell; above and below the second
		// cell; and above, below and right of the third cell. Probes that fall outside the window
		// or on block or non-batch tiles are skipped, and the first cookie found on a moving tile
		// returns true.
		for ( int i = 0; i < 8; i++ )
		{
			switch ( i )
			{
				case 0:
					iY = iChkY1;
					iX = iChkX1 - 1;
					break;
				case 1:
					iY = iChkY1 - 1;
					iX = iChkX1;
					break;
				case 2:
					iY = iChkY1 + 1;
					iX = iChkX1;
					break;
				case 3:
					iY = iChkY2 - 1;
					iX = iChkX2;
					break;
				case 4:
					iY = iChkY2 + 1;
					iX = iChkX2;
					break;
				case 5:
					iY = iChkY3 - 1;
					iX = iChkX3;
					break;
				case 6:
					iY = iChkY3 + 1;
					iX = iChkX3;
					break;
				case 7:
					iY = iChkY3;
					iX = iChkX3 + 1;
					break;
			}

			if ( iX < m_iStartTile1 || iX >= m_iStartTile1 + 9 )
				continue;
			if ( iY < m_iStartTile2 || iY >= m_iStartTile2 + 9 )
				continue;
			if ( BM_IsBlockTile( iY, iX ) || !BM_IsBatchCookieTile( iY, iX ) )
			{
				continue;
			}

			if ( m_acCookie[iY, iX] != null )
			{
				if ( BM_IsMovingCookieTile( iY, iX ) ) {
					return true;
				}
			}
		}

		return false;
	}
	/// <summary>
	/// Starts the mission-success tween, clears the hint state and sets iCheckHintCnt to -1 rather
	/// than the 0 used after a shuffle.
	/// </summary>
	void Invoke_WaitGameEnd1()
	{
		StartCoroutine( MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionSuccess() );

		Init_CookieHint();
		iCheckHintCnt = -1;
	}
	/// <summary>
	/// Re-enables play under showtime type 2 so BM_ProcessGameEndRemoveSpecialCookie starts firing,
	/// and zeroes the end-game auto-matching counters.
	/// </summary>
	public void Invoke_WaitGameEnd2()
	{
		BM_SetShowtime( 2, true );
		bPlayGame = true;

		m_iGameEndAutoMatchingCnt = 0;
		m_iGameEndAutoMatchingCookieKindCnt = 0;
	}
	/// <summary>
	/// Final step of the end sequence, reached through Invoke with a 0.5 s delay: shows the result
	/// popup and stops both the showtime and play.
	/// </summary>
	public void Invoke_WaitGameEnd3()
	{
		// 게임종료 시도 시 미션 성공 리워드 팝업 호출.
		MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionSucResult();

		BM_SetShowtime( 0, false );
		bPlayGame = false;
	}

	/// <summary>
	/// Advances the end-game showtime by one tick per call while play is on and showtime type 2 or
	/// 3 is active. Type 2 fires leftover specials at scheduled ticks and, once the board settles,
	/// repeats, switches to type 3 or ends the game. Type 3 waits and then starts the
	/// move-to-special coroutine.
	/// </summary>
	void BM_ProcessGameEndRemoveSpecialCookie()
	{
		if ( !bPlayGame )
			return;

		if ( !bShowtimePlay )
			return;

		if ( iShowtimeType != 2 && iShowtimeType != 3 )
			return;

		BM_cCookie cSelCookie;
		int iSelType;

		int iCheckX, iCheckY, iCheckCnt = 0, iPopCnt = 0;
		
		iShowtimeCnt++;

		switch ( iShowtimeType )
		{
			case 2:	//게임 완료 시 맵에 남아있는 스페셜 쿠키 모두 발동.
				if ( iShowtimeCnt == 1 )
				{
					//맵에 하나도 남지 않았다면.
					int iDropCnt = 0;
					// First tick: counts every cookie in the window and the specials among them.
					for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
					{
						for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
						{
							//맵에 쿠키 있으면 카운트 +1, 스페셜 쿠키면 스페셜 카운트 +1
							if ( m_acCookie[i,j] != null )
							{
								iDropCnt++;
								if ( GetCookieSpecialType( m_acCookie[i,j].eMyKind ) != 0 )
									iCheckCnt++;
							}
						}
					}
					// An empty window skips straight to showtime 17.
					if (iDropCnt == 0)
					{
						BM_SetShowtime( 17, true );	//조각 모두 파괴 됐다는 연출 보여줌.
						return;
					}
					iGameEndLinkMatchCnt = 0;

					//몇 회차에서 실행할건지 정하자.
					if ( bGameEndLinkMatchAgain )
					{
						// Sets the first firing tick: 2 on a repeat pass, 15 with no specials and
						// 45 otherwise. Ticks count from 1 because of the increment above.
						iGameEndLinkMatchCnt = 2;
					}
					else
					{
						// 남은 횟수 소진 시 연쇄 발동 2회가 보장 되어야 하므로 45회 잡음. 최대 25번이 있다고 가정.
						if ( iCheckCnt == 0 )
							iGameEndLinkMatchCnt = 15;
						else
							iGameEndLinkMatchCnt = 45;
					}
					iGameEndLindMatchType = 1;

					Debug.Log( "맵에 남아있는 스페셜 쿠키 세팅 : " + iCheckCnt );
				}
				else
				{
					if ( iShowtimeCnt == iGameEndLinkMatchCnt )
					{
						// Scans from a random tile, row by row with wrap-around, for an idle
						// special cookie on a moving tile whose type equals the current tier
						// iGameEndLindMatchType. At most one special fires per firing tick,
						// through BM_AddShowList.
						iCheckX = UnityEngine.Random.Range( m_iStartTile1, m_iStartTile1 + 9 );
						iCheckY = UnityEngine.Random.Range( m_iStartTile2, m_iStartTile2 + 9 );
						
						m_iRunCnt = 0;
						m_bRunCntCheck = true;
						while ( true )
						{
							if (BM_CheckWhileCnt())
								break;
							cSelCookie = m_acCookie[iCheckY, iCheckX];
							if ( cSelCookie != null && BM_IsMovingCookieTile( iCheckY, iCheckX ) )
							{
								if ( !cSelCookie.bShowtime && !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving )
								{
									iSelType = GetCookieSpecialType( cSelCookie.eMyKind );
									if ( iSelType != 0 )
									{
										if ( iSelType == iGameEndLindMatchType )
										{
											//예견 없이 즉시 시리즈 파괴.
											BM_AddShowList( cSelCookie, -1, -1, iSelType );
											// After any hit the tier is set to 2, even when the
											// hit came at tier 3 or 4.
											iGameEndLindMatchType = 2;
											break;
										}
									}
								}
							}

							iCheckX++;
							if ( iCheckX >= m_iStartTile1 + 9 )
							{
								iCheckX = m_iStartTile1;
								iCheckY++;
								if ( iCheckY >= m_iStartTile2 + 9 )
								{
									iCheckY = m_iStartTile2;
								}
							}

							iPopCnt++;
							// Every 81 probes without a hit the tier advances 1→2→3→4→0, and tier
							// 0 ends both the search and further scheduling.
							if ( iPopCnt >= 81 )
							{
								iPopCnt = 0;
								
								//iGameEndLindMatchType : 1 연쇄 초기화 스페셜 계열, 2 조각 계열, 3 보스 프리폴 스페셜 계열, 4 나머지
								switch ( iGameEndLindMatchType )
								{
									case 1:
										iGameEndLindMatchType = 2;
										break;
									case 2:
										iGameEndLindMatchType = 3;
										break;
									case 3:
										iGameEndLindMatchType = 4;
										break;
									case 4:
										iGameEndLindMatchType = 0;
										break;
								}
							}

							if ( iGameEndLindMatchType == 0 )
								break;
						}

						// While a tier remains, the next firing comes 10 ticks later; e.g. a hit
						// at tick 45 schedules tick 55.
						if ( iGameEndLindMatchType != 0 )
							iGameEndLinkMatchCnt = iShowtimeCnt + 10;
					}
					else if ( iShowtimeCnt > iGameEndLinkMatchCnt && !bChkAutoMoveCookie && !bShowtimeMatching && lShowtimeExplode.Count == 0 &&
						lMovingCookie.size == 0 && !bSpawnStop && !m_bUsingCharSkill && !m_bShowMission && !m_bMovingMap)
					{
						//연쇄 파괴가 전부 끝나고 안전장치 해제 등 처리가 모두 완료되었다면
						bool bChkEnd = true;
						// Past the last firing, and only once every board-activity flag is clear,
						// this waits until no cookie in the window is held, in showtime, dying,
						// matching or moving.
						for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
						{
							for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
							{
								if ( m_acCookie[i,j] != null )
								{
									if ( m_acCookie[i,j].bDontMove || m_acCookie[i,j].bShowtime || m_acCookie[i,j].bDying || m_acCookie[i,j].iMatching > 0 || m_acCookie[i,j].bMoving )
									{
										bChkEnd = false;
										break;
									}
								}
							}
							if ( !bChkEnd )
								break;
						}

						if ( bChkEnd )
						{
							for ( int i = m_iStartTile2; i < m_iStartTile2 + 9; i++ )
							{
								for ( int j = m_iStartTile1; j < m_iStartTile1 + 9; j++ )
								{
									if ( m_acCookie[i, j] != null )
									{
										if ( BM_IsMovingCookieTile( i, j ) )
										{
											iSelType = GetCookieSpecialType( m_acCookie[i, j].eMyKind );
											if ( iSelType != 0 )
											{
												// Any special still on a moving tile restarts type
												// 2: iShowtimeCnt 0 becomes 1 on the next call,
												// which reruns the setup with a firing tick of 2.
												// The break leaves only the column loop.
												bGameEndLinkMatchAgain = true;
												iShowtimeCnt = 0;
												break;
											}
										}
									}
								}
							}

							// This break leaves the switch, so the call ends once the repeat is
							// scheduled.
							if ( iShowtimeCnt == 0 )
								break;

							//일반스테이지는 G속성 남을 시 재생.
							if ( iShowtimeType == 2 && m_iMoveCnt > 0 )
							{
								// Moves remain: switch to type 3 so they become special cookies,
								// and clear the repeat flag for the next type-2 pass.
								BM_SetShowtime( 3, true );
								bGameEndLinkMatchAgain = false;

								// With m_bSetCharTestLvBlc set, the game score and
								// m_iSetCharTestLvBlcMoveCnt are drawn on the character layer at
								// fixed offsets.
								if ( m_bSetCharTestLvBlc )
								{
									BM_cScoreFont.BM_DrawScoreFont( trCharCam, (int)BM_eLayer.CHAR, m_iGameScore, BM_eFontSort.eCENTER, -1,
										BM_eNumberStyle.eUSECOMMA, 100, new Vector2( -100f, -500f ), new Vector2( 0, 0 ), 0f,
										new Vector2( 2f, 2f ), new Vector2( 1f, 1f ), 0f, new Vector2( 1f, 1f ), 0f );
									BM_cScoreFont.BM_DrawScoreFont( trCharCam, (int)BM_eLayer.CHAR, m_iSetCharTestLvBlcMoveCnt, BM_eFontSort.eCENTER, -1,
										BM_eNumberStyle.eUSECOMMA, 100, new Vector2( -100f, -540f ), new Vector2( 0, 0 ), 0f,
										new Vector2( 2f, 2f ), new Vector2( 1f, 1f ), 0f, new Vector2( 1f, 1f ), 0f );
								}
							}
							else
							{
								// No moves left: all three branches end the game the same way,
								// stopping play and calling Invoke_WaitGameEnd3 after 0.5 s.
								if (m_iMissionKind == 0)
								{
									if (m_bBossShowScn)
									{
										//보스 등장씬은 2라운드로 넘어가지 않음.
										bPlayGame = false;
										Invoke( "Invoke_WaitGameEnd3", 0.5f );
									}
									else
									{
										bPlayGame = false;
										Invoke( "Invoke_WaitGameEnd3", 0.5f );
									}
								}
								else
								{
									bPlayGame = false;
									Invoke( "Invoke_WaitGameEnd3", 0.5f );
								}
							}
						}
					}
				}
				
				break;
			case 3:	//게임 완료 시 G속성 조각들 자동 터뜨리기.
				// Type 3 idles for the first 20 ticks. At tick 21 the coroutine starts once, and
				// later ticks do nothing here.
				if ( iShowtimeCnt < 20 )
					break;

				if ( iShowtimeCnt == 21 )
				{
					StartCoroutine( BM_coGameEndMakeSpecialCookie( 0 ) );
				}
				break;
		}
	}

	/// <summary>
	/// Repeats one step per wait, shrinking the wait from fRainBowStartWaitTime by 0.01 s each step
	/// down to a 0.1 s floor. Kind 0 turns one random plain cookie into a random special per step
	/// and hands back to showtime type 2 when moves run out or no candidate is found. Other kinds
	/// spend one move per step for score and end the game at zero, except in PVP mode, where only
	/// the wait runs.
	/// </summary>
	IEnumerator BM_coGameEndMakeSpecialCookie( int iKind )
	{
		int iCheckCnt = 0;
		m_iPianoEfSndCnt = 0;
		float fTime = fRainBowStartWaitTime;
		while ( true )
		{
			switch ( iKind )
			{
				case 0:	//손빠르게 중앙으로 모으기.
				{
					if ( m_iMoveCnt <= 0 )
					{
						//즉시 셔플 돌리자.
						BM_SetShowtime( 2, true );
                        yield break;
					}

					iCheckCnt = 0;
                    while (true)
					{
						// Up to 81 random probes, possibly repeating tiles, look for an idle plain
						// cookie on a moving tile.
						int iCheckX = UnityEngine.Random.Range( m_iStartTile1, m_iStartTile1 + 9 );
						int iCheckY = UnityEngine.Random.Range( m_iStartTile2, m_iStartTile2 + 9 );
						BM_cCookie cSelCookie = m_acCookie[iCheckY, iCheckX];
						if ( cSelCookie != null )
						{
							if ( BM_IsMovingCookieTile( iCheckY, iCheckX ) )
							{
								if ( !cSelCookie.bShowtime && !cSelCookie.bDontMove && !cSelCookie.bDying && !cSelCookie.bMoving )
								{
									int iSelType = GetCookieSpecialType( cSelCookie.eMyKind );
									if ( iSelType == 0 )
									{
										// eChangeCookie is set before ChangeCookie so the swap
										// uses the randomly drawn special kind.
										cSelCookie.eChangeCookie = RandomSpecialCookieList[UnityEngine.Random.Range( 0, RandomSpecialCookieList.Count )];
										// 이펙트 보인 후에 체인지 시킴.
										StartCoroutine( BM_CoStartInGameEf( 10, m_acCookie[iCheckY, iCheckX], -1, -1, 0, 0, 0f, 0, 0,
											0f ) );

										ChangeCookie( cSelCookie, -1 );
										BM_cScoreFont.BM_DrawScoreFont( trCookieRoot, (int)BM_eLayer.TILE, SCORE_GAME_MATCHING,
											BM_eFontSort.eCENTER, -1, BM_eNumberStyle.eUSENONE, 2f, new Vector2( (cSelCookie.iCol * TILE_SIZE), 
											-(cSelCookie.iRow * TILE_SIZE) ), new Vector2( 0f, TILE_SIZE ), 2f,
											new Vector2( .5f, .5f ), new Vector2( 2, 2 ), SKILL_EF_BG_BLACK_TIME, new Vector2( .5f, .5f ), 1.8f,
											1f, 0f, 1.5f );
										
										// The piano effect index cycles: counter values 0..14 play
										// 40..54, and the counter then resets to 1, so later
										// rounds play 41..54.
										MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 40 + m_iPianoEfSndCnt++, 0.0f, false );
										if ( m_iPianoEfSndCnt >= 15 )
										{
											m_iPianoEfSndCnt = 1;
										}

										BM_SetPlayScore( SCORE_GAME_MATCHING );
										BM_SetMoveCnt( 1, false, true );

										// This break leaves the probe loop, and the outer break
										// falls through to the wait.
										break;
									}
								}
							}
						}

						iCheckCnt++;
						if ( iCheckCnt >= 81 )
						{
							//즉시 셔플 돌리자.
							BM_SetShowtime( 2, true );
							yield break;
						}
					}
				}
				break;
				default:	//한땀한땀 조각 게임.
				{
					if ( !_PVPMode )
					{
						if ( m_iMoveCnt <= 0 )
						{
							BM_SetShowtime( 0, false );
							bPlayGame = false;

							Invoke( "Invoke_WaitGameEnd3", 0.5f );
							yield break;
						}
						// Each step decrements m_iMoveCnt, updates the move label and gauge, plays
						// the next piano note and adds SCORE_GAME_MATCHING.
						m_iMoveCnt--;
						MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount( m_iMoveCnt );
						MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage( -1f, 0f );

						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf( 40 + m_iPianoEfSndCnt++, 0.0f, false );
						if ( m_iPianoEfSndCnt >= 15 )
						{
							m_iPianoEfSndCnt = 1;
						}

						BM_SetPlayScore( SCORE_GAME_MATCHING );
					}
				}
				break;
			}

			// Example: if the start value were 0.3 s, the waits would be 0.29, 0.28 and so on,
			// staying at 0.1 from the 20th step on.
			fTime -= 0.01f;
			if ( fTime < 0.1f )
				fTime = 0.1f;

			yield return new WaitForSeconds( fTime );
		}
	}
}
