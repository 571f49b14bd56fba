/*
 * Runs the per-frame board loop. Process_GameController drops finished moving cookies, accepts or
 * reverts the player's swap, looks for empty cookie tiles to fill, runs one showtime tick through
 * Process_ShowTime, then auto-moves or spawns cookies. Showtime is a small state machine held in
 * bShowtimePlay, iShowtimeType and iShowtimeCnt and reset by BM_SetShowtime; its cases play combo
 * text, sweep board lines, or tear down and rebuild the board for the next PVP stage.
 * Check_DontMoveCookie reports a settled board only after m_iProcessStopCnt has stayed nonzero for
 * several frames, and BM_Process_Boss uses that to decide a boss win. StartSetting and the milk
 * helpers mark milk source tiles in the 9x9 play window and spawn milk objects, with delayed
 * Invoke calls running the reset before the spread.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;


public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

	/// <summary>
	/// Boss stage step. Showtime type 6 does its setup on the first tick and switches showtime off
	/// at once through BM_SetShowtime, so the setup runs once. The return keeps the win check below
	/// from running while type 6 is active.
	/// </summary>
	void BM_Process_Boss()
	{
		if (bPlayGame)
		{
			if (bShowtimePlay)
			{
				switch (iShowtimeType)
				{
					case 6: //보스전 시작..........
						{
							iShowtimeCnt++;

							if (iShowtimeCnt == 1)
							{
								m_bBossWaitStartTalk = true;

								m_iShowtimeSubIdx = 0;

								// 보스 캐릭터 초기 세팅 
								sIngameBossChar.goCharacter.transform.localPosition = new Vector3(230f, POSY_CHAR, 0f);
								// The shadow base is read back from the position just set, so the
								// shadow follows this spawn height.
								sIngameBossChar.fCharShadowBaseY = sIngameBossChar.goCharacter.transform.localPosition.y;

								sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eAPPEAR;
								BM_SetShowtime(0, false);
								m_bBossWaitStartTalk = false;
								// The mission info tween and Setting_StageKind(1, 1) run here only
								// when BM_StartTalk returns false.
								if (!MonoSingleton<BM_cUI_Ingame>.Instance.cIngameTalk.BM_StartTalk(m_iIngameStageNum))
								{
									StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
									Setting_StageKind(1, 1);
								}
							}
						}
						return;
					default:
						break;
				}
			}

			// 보스 승리 체크!!!!!
			if (Check_DontMoveCookie(9) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0 && false == m_bCheckGameEnd )
			{
				// Reached only on a settled board with no queued character actions, no auto
				// matches this pass and no game end already under way.
				if (m_bBossDie)
				{
					Debug.Log("보스전 승리!!!!!!!!!!!!!!!!!!");
					
					// A boss kill advances two maps. With m_iIngameMaxMapNum 3, map 0 becomes 2
					// and play goes on with showtime 18. Map 2 becomes 4, is clamped to 2, and the
					// end runs after 0.5 s.
					m_iIngameMapNum += 2;

					if (m_iIngameMapNum >= m_iIngameMaxMapNum)
					{
						m_iIngameMapNum = (m_iIngameMaxMapNum - 1);
						// Setting m_bCheckGameEnd before the Invoke makes the win condition false
						// on later frames, so the end is scheduled only once.
						m_bCheckGameEnd = true;
						Invoke("Invoke_WaitGameEnd1", 0.5f);
					}
					else
					{
						BM_SetShowtime(18, true);
						m_bBossDie = false;
					}
				}
				else
				{
					// A settled board without a boss kill goes to the general end check.
					BM_CheckGameEnd();
				}
			}

		}
	}


	/// <summary>
	/// Returns true only on an idle board. That means no boss skill or crazy mode in mission kind
	/// 0, no spawn delay, no active arrow, and every showtime, matching, moving, touch and spawn
	/// flag clear. The first idle call sets m_iProcessStopCnt to 1. Process_GameController then
	/// adds one each frame, and the result turns true once the count passes 2. Any busy call resets
	/// the count to 0.
	/// </summary>
	public bool Check_DontMoveCookie(int iState = 0)
	{
		if (m_iMissionKind == 0)
		{
			if (sIngameBossChar.bUsingSkill)
			{
				return false;
			}
			if (sIngameBossChar.bUsingCrazyMode)
			{
				return false;
			}
		}

		if(bSpawnStopDelay == true)
			return false;

		// Any arrow with a positive active count keeps the board busy.
		for (int i = 0; i < m_lArrowInfo.Count; i++)
		{
			if (m_lArrowInfo[i].iArrowActiveCnt > 0)
			{
				return false;
			}
		}

		if (iShowtimeCnt == 0 && !bShowtimePlay && !bChkAutoMoveCookie && !bShowtimeMatching && lShowtimeExplode.Count == 0 && lMovingCookie.size == 0 && !bSpawnStop && !m_bUsingCharSkill && !m_bShowMission && !m_bMovingMap && !bUserTouchingMovingCookie && !bUserTouchingMixCookie && !bCookieWaitMatching )
		{
			// This only starts the counter; values 1 and 2 still return false until
			// Process_GameController has advanced it.
			if (m_iProcessStopCnt == 0)
			{
				m_iProcessStopCnt = 1;
			}
			else
			{
				if (m_iProcessStopCnt > 2)
				{
					return true;
				}
			}
		}
		else
		{
			m_iProcessStopCnt = 0;
		}

		return false;
	}


	/// <summary>
	/// Invoke target from StartSetting. It spreads milk from the current milk source, which
	/// BM_StartSpreadMilk stores under key 0.
	/// </summary>
	void BM_InvMilk()
	{
		BM_StartSpreadMilk(m_iCurMilkIndex);
	}


	/// <summary>
	/// Scheduled at 0.9 s, just before the 1 s BM_InvMilk calls. It resets the spread flags and
	/// removes milk outside the window before new milk appears, then resumes spawning and sets the
	/// stage kind. In time attack, the 3-2-1 delay is held only on the first map of mission kind 0.
	/// </summary>
	void BM_StartWaitMilk()
	{
		m_bCheckMixMilk = false;
		m_iUIMissionChkCnt = 0;
		m_bCheckStartSpreadMilk = false;
		bSpreadMilk = false;
		BM_AllClearSpreadMilk(1);
		bSpawnStop = false;

		Setting_StageKind(1, m_iMissionKind);
		if (m_bTimeAttack)
		{
			if (m_iMissionKind == 0 &&
			    m_iIngameMapNum == 0)
			{
				m_b321ShowDelay = true;
			}
			else
			{
				m_b321ShowDelay = false;
				m_bConceptTimeStop = false;
			}
		}

		if (MonoSingleton<TutorialControl>.Instance._Use) {
			_UseStartTutorial = true;
		}
	}


	/// <summary>
	/// Like BM_InvMilk but for the second milk source, which is stored under key 1 unless it equals
	/// the current milk index.
	/// </summary>
	void BM_InvMilk2()
	{
		BM_StartSpreadMilk(m_iCurSucMilkIndex);
	}


	/// <summary>
	/// Clears the item selection state and hides the selection effect, dark background and item
	/// text. Destroy runs only on a non-null effect, and SetActive only on active objects.
	/// </summary>
	void BM_ItemShowEfDestoryFnCombine()
	{
		m_iItemState = 0;
		m_iItemIndex = 0;
		if (m_goItemSelEf != null)
		{
			UnityEngine.Object.Destroy(m_goItemSelEf);
		}
		if (m_goBgBlack.activeInHierarchy)
		{
			m_goBgBlack.SetActive(false);
		}
		if (m_goItemUseText.activeInHierarchy)
		{
			m_goItemUseText.SetActive(false);
		}
	}



	/// <summary>
	/// Kind 0 destroys every milk object and empties the list. Any other kind keeps milk whose ix
	/// and iy lie within ten tiles of m_iStartTile1 and m_iStartTile2 (start through start+9) and
	/// removes the rest. Entries with a null object are skipped and stay in the list.
	/// </summary>
	void BM_AllClearSpreadMilk(int iKind)
	{
		if (iKind == 0)
		{
			for (int i = 0; i < m_lSpreadMilk.Count; i++)
			{
				if (m_lSpreadMilk[i].goMilkObj != null)
				{
					UnityEngine.Object.Destroy(m_lSpreadMilk[i].goMilkObj);
				}
			}
			m_lSpreadMilk.Clear();
		}
		else
		{
			for (int i = 0; i < m_lSpreadMilk.Count; i++)
			{
				if (!(m_lSpreadMilk[i].goMilkObj != null))
				{
					continue;
				}
				if (!(m_lSpreadMilk[i].iy >= m_iStartTile2) || !(m_lSpreadMilk[i].iy <= m_iStartTile2 + 9) || !(m_lSpreadMilk[i].ix >= m_iStartTile1) || !(m_lSpreadMilk[i].ix <= m_iStartTile1 + 9))
				{
					UnityEngine.Object.Destroy(m_lSpreadMilk[i].goMilkObj);
					m_lSpreadMilk.Remove(m_lSpreadMilk[i]);
					// Removing shifts the list, so the scan restarts from index 0 (i = -1 plus the
					// loop increment).
					i = -1;
				}
			}
		}
	}


	/// <summary>
	/// Resets milk and glue for a tutorial step, then rebuilds the map data and spreads both milk
	/// sources again.
	/// </summary>
	void BM_Tuto3FnCombine()
	{
		BM_AllClearSpreadMilk(0);

		// Glue is layer index 4 of atrLayer. It is hidden on every block of the full map, not just
		// the window.
		int PUZCELL_GLUE = 4;
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				m_asBlockObj[i, j].atrLayer[PUZCELL_GLUE].gameObject.SetActive(false);
			}
		}

		for (int k = 0; k < m_lIngameObj.Count; k++)
		{
			if (m_lIngameObj[k] != null)
			{
				Destroy(m_lIngameObj[k]);
			}
		}
		m_lIngameObj.Clear();

		// Map data and effects are rebuilt before the spread flags are cleared, so the new spread
		// reads fresh tiles.
		BM_SettingMapData();
		BM_SetEfDataAfterLoad();
		m_bCheckMixMilk = false;
		m_bCheckStartSpreadMilk = false;
		bSpreadMilk = false;
		BM_StartSpreadMilk(m_iCurMilkIndex);
		BM_StartSpreadMilk(m_iCurSucMilkIndex);
	}
	/// <summary>
	/// Starts play, which also lets StartSetting stop waiting. It ends any pending 3-2-1 delay and
	/// concept time stop.
	/// </summary>
	public void BM_StartGameFReadyPopup()
	{
		bPlayGame = true;

		if (m_b321ShowDelay)
		{
			m_b321ShowDelay = false;
			m_bConceptTimeStop = false;
		}
	}


	/// <summary>
	/// Key 0 is used when iMilkIdx equals the current milk index, otherwise key 1; the key selects
	/// the plane of m_aiCheckSpreadMilk. The first pass covers the window plus a one-tile border:
	/// with m_iStartTile2 5, rows run from 4 to 14. Tiles whose i3K_1 equals iMilkIdx are marked 3,
	/// and all others are set to 0.
	/// </summary>
	void BM_StartSpreadMilk(int iMilkIdx)
	{
		int key;

		if (m_iCurMilkIndex == iMilkIdx)
		{
			key = 0;
		}
		else
		{
			key = 1;
		}

		for (int i = m_iStartTile2 - 1; i < m_iStartTile2 + 9 + 1; i++)
		{
			for (int j = m_iStartTile1 - 1; j < m_iStartTile1 + 9 + 1; j++)
			{
				if (m_asTile[i, j].i3K_1 > 0 && iMilkIdx == m_asTile[i, j].i3K_1)
				{
					m_aiCheckSpreadMilk[key, i, j] = 3;
				}
				else
				{
					m_aiCheckSpreadMilk[key, i, j] = 0;
				}
			}
		}
		// For the current milk, when the previous map's move type is 1, the marks stay but no milk
		// objects are made. m_iIngameMapNum > 0 keeps the index valid.
		if (key == 0 && m_iIngameMapNum > 0 && m_aiIngameMoveType[m_iIngameMapNum - 1] == 1)
		{
			return;
		}
		for (int i = m_iStartTile2 - 1; i < m_iStartTile2 + 9 + 1; i++)
		{
			for (int j = m_iStartTile1 - 1; j < m_iStartTile1 + 9 + 1; j++)
			{
				if (m_asTile[i, j].i3K_1 == 0)
				{
					continue;
				}
				// Each mark of 3 becomes 1 and gets a milk object, with the same tile passed as
				// both coordinate pairs.
				if (m_aiCheckSpreadMilk[key, i, j] >= 3)
				{
					m_aiCheckSpreadMilk[key, i, j] = 1;
					BM_CreateSpreadMilkObj(i, j, i, j, key, m_asTile[i, j].i3K_1, 0, 0f);
				}
			}
		}
	}


	/// <summary>
	/// Makes a cell sprite at a tile, with the cell chosen by iDir. Values 1-2 give hard snow, 3-6
	/// hard gift box, 7-10 soft gift box, 11 candy cane, and anything else cell 0. The sprite is
	/// m_asprBlocks[257 + cell], and rotation steps by -90 degrees within each group.
	/// </summary>
	GameObject BM_GetObjPuzzle(int iKind, int iTileY, int iTileX, int iDir, int iPuzLayer)
	{
		int PUZCELL_SNOW_HARD = 8;
		int PUZCELL_GIFTBOX_HARD = 9;
		int PUZCELL_GIFTBOX_SOFT = 10;
		int PUZCELL_CANDYCANE = 11;

		int iTempPuzCel = 0;

		switch (iDir)
		{
			case 1:
				iTempPuzCel = PUZCELL_SNOW_HARD;
				break;
			case 2:
				iTempPuzCel = PUZCELL_SNOW_HARD;
				break;
			case 3:
				iTempPuzCel = PUZCELL_GIFTBOX_HARD;
				break;
			case 4:
				iTempPuzCel = PUZCELL_GIFTBOX_HARD;
				break;
			case 5:
				iTempPuzCel = PUZCELL_GIFTBOX_HARD;
				break;
			case 6:
				iTempPuzCel = PUZCELL_GIFTBOX_HARD;
				break;
			case 7:
				iTempPuzCel = PUZCELL_GIFTBOX_SOFT;
				break;
			case 8:
				iTempPuzCel = PUZCELL_GIFTBOX_SOFT;
				break;
			case 9:
				iTempPuzCel = PUZCELL_GIFTBOX_SOFT;
				break;
			case 10:
				iTempPuzCel = PUZCELL_GIFTBOX_SOFT;
				break;
			case 11:
				iTempPuzCel = PUZCELL_CANDYCANE;
				break;
			default:
				break;
		}

		GameObject goObj = (GameObject)UnityEngine.Object.Instantiate(m_goBaseObj);
		goObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[257 + iTempPuzCel];
		// For example, layer 0 gives -20010 + 5·2500 = -7510, and layer 1 gives -2510.
		goObj.GetComponent<SpriteRenderer>().sortingOrder = -20010 + (5 + iPuzLayer * 2) * 2500;
		goObj.transform.parent = trCellRoot;
		goObj.transform.localScale = new Vector3(1f, 1f, 1f);
		// Rows go down the screen, so y is negated: tile y 2, x 3 sits at (3·TILE_SIZE,
		// -2·TILE_SIZE).
		goObj.transform.localPosition = new Vector3(iTileX * TILE_SIZE, -iTileY * TILE_SIZE, 0f);
		goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		switch (iDir)
		{
			case 1:
				break;
			case 2:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				break;
			case 3:
				break;
			case 4:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				break;
			case 5:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
				break;
			case 6:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
				break;
			case 7:
				break;
			case 8:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				break;
			case 9:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
				break;
			case 10:
				goObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
				break;
			case 11:
				break;
			default:
				break;
		}
		return goObj;
	}


	/// <summary>
	/// Sets m_iDestMilk to 1 when any tile in the 9x9 window has iD0_2 above 0, else 0.
	/// </summary>
	void BM_CheckDestMilk()
	{
		m_iDestMilk = 0;
		for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
		{
			for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
			{
				if (m_asTile[i, j].iD0_2 > 0)
				{
					m_iDestMilk = 1;
				}
			}
		}
	}


	/// <summary>
	/// Each showtime change restarts iShowtimeCnt at 0, which the cases use to run their first-tick
	/// setup.
	/// </summary>
	public void BM_SetShowtime(int iType, bool bSet)
	{
		bShowtimePlay = bSet;
		iShowtimeType = iType;
		iShowtimeCnt = 0;
	}


	void Process_ShowTime()
	{
		if (!bShowtimePlay)
		{
			return;
		}

		int iTileX = 0;
		int oneMovingTime = 4;
		int iTempNum = 0;
		switch (iShowtimeType)
		{
			case 0: //1스테이지 3연쇄이상 터질때 

					// Process_GameController starts type 0 after six or more auto matches, with
					// iShowtimeValue holding that count. Bands of three pick the text and sound.
					// For example, 10 gives 2, which plays sound 406 and shows m_asprTextImage[2];
					// 18 and above gives 5.
					if (iShowtimeCnt == 0)
					{
						iShowtimeCnt++;
						
						m_fShowTime = 0;
						if (iShowtimeValue < 9)
						{
							iTempNum = 1;
						}
						else if (iShowtimeValue < 12)
						{
							iTempNum = 2;
						}
						else if (iShowtimeValue < 15)
						{
							iTempNum = 3;
						}
						else if (iShowtimeValue < 18)
						{
							iTempNum = 4;
						}
						else
						{
							iTempNum = 5;
						}
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(405 + iTempNum - 1, 0, false);
						iTileX = m_iStartTile2 + 4;
						float xpos = (-iTileX * TILE_SIZE);

						BM_cUI_Ingame ui = MonoSingleton<BM_cUI_Ingame>.Instance;
						ui.BM_SetEventTexture(null, null);
						ui.BM_SetEventTexture(m_asprTextImage[iTempNum], null);

						m_fShowTime = 0;
					}
					m_fShowTime += Time.deltaTime;
					// The text stays up for just over one second.
					if (m_fShowTime > 1f)
					{
						MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetEventTexture(null, null);
						BM_SetShowtime(0, false);
						m_fShowTime = 0;
					}
				break;


			case 15: // 1스테이지 우유 탱크 가득채웠을때

				// Type 15 takes its tick from elapsed time at 30 per second, not from frames. A
				// tick with remainder 1 clears line m_iStartTile2 + tick/4: tick 1 clears the
				// first line, tick 5 the second, and tick 37 reaches start+9.
				m_fShowTime += Time.deltaTime;
				iShowtimeCnt = (int)(30f * m_fShowTime);

				if (iShowtimeCnt % oneMovingTime == 1)
				{
					// 해당 줄을 지움 

					iTileX = m_iStartTile2 + (iShowtimeCnt / oneMovingTime);

					// Past the last line the sweep ends through 999. Otherwise each tile on the
					// line has layers 0, 2 and 3 removed until BM_RemoveTileBlock returns false,
					// which strips stacked blocks.
					if (iTileX >= m_iStartTile2 + 9)
					{
						iShowtimeCnt = 999;
					}
					else
					{
						// 슬라임 파괴 (밑바닥, 철조망) + 눈 파괴
						for (int i = m_iStartTile1; i < m_iStartTile1 + 9; i++)
						{
							while (BM_RemoveTileBlock(  0, iTileX, i, 0) == true);  // 밑바닥
							while (BM_RemoveTileBlock(  2, iTileX, i, 0) == true);  // 철조망 + 눈 
							while (BM_RemoveTileBlock(  3, iTileX, i, 0) == true);  // 본드 (X)
						}
					}
				}

				// After the sweep, showtime ends and the map move starts: m_bMovingMap is set now
				// and MovingMapDelay runs after 0.5 s.
				if (iShowtimeCnt == 999)
				{
					BM_SetShowtime(0, false);
					// 우유 통에 완전히 차는 경우

					m_iMovingMapPosIndex = m_iIngameMapNum;
					m_bMovingStartMapPos = false;
					m_bMovingMap = true;
					Invoke("MovingMapDelay", 0.5f);
					m_bMissionSettingMoveMap = true;
				}

				break;


			case 17:
				// The special cookie coroutine starts only on the first tick.
				iShowtimeCnt++;
				if (iShowtimeCnt == 1)
				{
					StartCoroutine(BM_coGameEndMakeSpecialCookie(1));
				}
				break;


			case 18:
				{ //PVP 시작 ..........

					// Type 18 moves to the next PVP stage. Tick 0 plays the start sound and
					// effect, and each full second adds one. Tick 2 tears down and rebuilds the
					// board and moves to 3 at once. Tick 4, a second later, ends the showtime and
					// starts StartSetting.
					if (iShowtimeCnt == 0)
					{
						
						m_fShowTime = 0;

						iShowtimeCnt++;

						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(24, 0, false);

						StartCoroutine(BM_CoStartInGameEf(111, null, 0, 0, 372, -620, 0f, 1f, 0, 0.5f));
					}

					m_fShowTime += Time.deltaTime;

					if (m_fShowTime > 1f)
					{
						iShowtimeCnt++;
						m_fShowTime=0;
					}

					if (2 == iShowtimeCnt)
					{
						iShowtimeCnt++;

						// Teardown must run before m_iMapSizeH and m_iMapSizeW are overwritten,
						// because it walks the old size.
						ClearAllMapData();
						
						_PVPStageProcess++;

						// The stage counter goes up before indexing _PlayStage, so each pass loads
						// the next entry.
						int index = ISingleton<BattleManager>.Instant._PlayStage[_PVPStageProcess];


						m_iIngameStageNum = index;

						m_sGameManager = MonoSingleton<BM_cAppController>.Instance.m_asPVPGameManager[m_iIngameStageNum];

						_sGameManager tempMainData = m_sGameManager;
						m_iMissionKind = tempMainData.iMissionKind;//사탕찾기 모드

						m_iMapSizeH = tempMainData.iMapSizeH + 1;
						m_iMapSizeW = tempMainData.iMapSizeW + 1;


						BM_CreateMapObject(m_iMapSizeW, m_iMapSizeH);

						int bitcount = 1;
						for (int i = 0; i < 5; i++)
						{
							// The decimal digits of iMissionSubKind, lowest first, give the move
							// type of each of five maps. For example, 21 gives 1, 2, 0, 0, 0.
							m_aiIngameMoveType[i] = (tempMainData.iMissionSubKind / bitcount) % 10;
							bitcount *= 10;
						}

						//게임 보드판의 모습을 알려주는 부분
						m_iAutoMatchingCnt = 0;
						m_iGameEndAutoMatchingCnt = -1;
						BM_SettingMapData();


						// 만들어진 컨셉 데이터로 컨셉맵의 이미지를 세팅함.
						BM_SettingMapConceptData();

						BM_Setting_MapOutLine();
						BM_SettingCookieSpawnRatio();
						BM_SetEfDataAfterLoad();

						//총 맵의 수를 결정해서 저장함.
						m_iIngameMaxMapNum = 0;
						// The map count is the number of camera entries with a positive first
						// value.
						for (int i = 0; i < 5; i++)
						{
							if (tempMainData.aiCamPos[i, 0] > 0)
							{
								m_iIngameMaxMapNum++;
							}
						}

						//한개의 맵이거나 스노우맘의 트윈맵일 경우에는 트윈맵으로 움직이지 않음.
						if (m_iIngameMaxMapNum == 1 || m_iMissionKind == 0)
						{
							// Single-map stages and mission kind 0 put the camera on the current
							// map directly. Other stages start on the last map and step the index
							// back for MovingMapDelay.
							m_bMovingStartMapPos = false;
							m_iMovingMapPosIndex = 0;
							BM_MapCameraSetPos(tempMainData.aiCamPos[m_iIngameMapNum, 0], tempMainData.aiCamPos[m_iIngameMapNum, 1]);

							if (m_iMissionKind != 0)
							{
								StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
							}

							Invoke("InvDelayBM_CheckMapTimeAttack", 0.1f);

							SetMatchingAllCookie();
						}
						else
						{
							m_bMovingStartMapPos = true;
							m_iMovingMapPosIndex = m_iIngameMaxMapNum - 1;
							BM_MapCameraSetPos(tempMainData.aiCamPos[m_iMovingMapPosIndex, 0], tempMainData.aiCamPos[m_iMovingMapPosIndex, 1]);
							m_iMovingMapPosIndex--;
							m_bMovingMap = true;
							Invoke("MovingMapDelay", 0.5f);
						}
						Setting_StageKind(0, m_iMissionKind);

						//보이는 쿠키의 종류를 설정함
						m_aiCookieKindData = new int[m_iCookieColorCnt + 1];
						m_aiShufflingCookieKindCnt = new int[m_iCookieColorCnt + 1];
						BM_SettingCreateCookie();

						// Array.Clear counts elements across all dimensions, so 300 covers 100
						// rows of 3. Each row is then set to speed 10 and zeros.
						Array.Clear(afSpawnSpeeds, 0, 300);
						Array.Clear(abSpawnStop, 0, 100);
						for (int i = 0; i < 100; i++)
						{
							afSpawnSpeeds[i, 0] = 10;
							afSpawnSpeeds[i, 1] = 0;
							afSpawnSpeeds[i, 2] = 0;
						}
					}

					if (iShowtimeCnt == 4)
					{
						// Clearing bSettingMission makes StartSetting wait until bPlayGame is
						// true.
						BM_SetShowtime(0, false);
						bSettingMission = false;
						StartCoroutine(StartSetting());
					}
				}
				break;
			case 19:
				{ //승리 및 패배에 대한 팝업 처리 

					// Type 19 starts the PVP result popup coroutine.
					StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.PVPWinPopup());
				}
				break;


		}

	}


	/// <summary>
	/// Tears down the board: mission image, all milk, block objects over the full map size, the
	/// fixed 9x9 temporary grid, ingame objects, cookies, outline, and the ten duck records.
	/// </summary>
	private void ClearAllMapData()
	{
		MonoSingleton<BM_cUI_Ingame>.Instance.ClearMissionImage();
		BM_AllClearSpreadMilk(0);

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				UnityEngine.Object.Destroy(m_asBlockObj[i, j].goBlock);
			}
		}

		for (int i = 0; i < 9; i++)
		{
			for (int j = 0; j < 9; j++)
			{
				UnityEngine.Object.Destroy(m_asTempBlockObj[i, j].goBlock);
			}
		}

		for (int i = 0; i < m_lIngameObj.Count; i++)
		{
			if (m_lIngameObj[i] != null)
			{
				Destroy(m_lIngameObj[i]);
			}
		}
		m_lIngameObj.Clear();


		BM_RemoveAllCookie();

		BM_ClearOutLine();


		for (int i = 0; i < 10; i++)
		{
			m_asDuckInfo[i].bSetting = false;
			m_asDuckInfo[i].bSave = false;
			m_asDuckInfo[i].iDuckSize = 0;
			m_asDuckInfo[i].iDuckImgN = 0;
			m_asDuckInfo[i].iDuckTileX = 0;
			m_asDuckInfo[i].iDuckTileY = 0;
		}

	}


	/// <summary>
	/// Waits until play starts or a mission is already being set, then stops spawning while milk
	/// sources are resolved.
	/// </summary>
	private IEnumerator StartSetting()
	{
		while (!bPlayGame && !bSettingMission)
		{
			yield return null;
		}

		bool bFlag = false;


		bSpawnStop = true;
		bSettingMission = true;

		if (m_bUsingMilk)
		{
			// An index of -1 becomes 6; otherwise the last decimal digit is used, so 23 gives 3. A
			// success index of -1 becomes 0.
			m_iCurMilkIndex = m_sGameManager.iNum5;			
			if (m_iCurMilkIndex == -1)
			{
				m_iCurMilkIndex = 6;
			}
			else
			{
				m_iCurMilkIndex = (m_sGameManager.iNum5 % 10);
			}
			m_iCurSucMilkIndex = m_sGameManager.iType1;
			if (m_iCurSucMilkIndex == -1)
			{
				m_iCurSucMilkIndex = 0;
			}
			BM_CheckDestMilk();


			// Source effects play only on the first map. Each matching tile starts effect 56 +
			// value - 1 and schedules its own BM_InvMilk after 1 s.
			if(m_iIngameMapNum == 0)
			{
				for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
				{
					for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
					{
						if (m_asTile[i, j].i3K_1 == m_iCurMilkIndex)
						{
							int iItemX = (int)BM_PosCookie2Char(0, j, 10);
							int iItemY = (int)BM_PosCookie2Char(1, i, 60);
							bFlag = true;

							StartCoroutine(BM_CoStartInGameEf(56 + m_asTile[i, j].i3K_1 - 1, null, i, j, iItemX, iItemY, 0f, 1f, 0, 0f));
							Invoke("BM_InvMilk", 1);
							MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(31, 1, false);
						}
					}
				}
			}
			// The second source is handled only in mission kind 1, only once the first source was
			// found, and only for a positive index.
			if (bFlag)
			{
				switch (m_iMissionKind)
				{
					case 1:
						if (m_iCurSucMilkIndex > 0)
						{
							for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
							{
								for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
								{
									if (m_asTile[i, j].i3K_1 == m_iCurSucMilkIndex)
									{
										
										int iItemX = (int)BM_PosCookie2Char(0, j, 10);
										int iItemY = (int)BM_PosCookie2Char(1, i, 60);
										bFlag = true;

										StartCoroutine(BM_CoStartInGameEf(56 + m_asTile[i, j].i3K_1 - 1, null, i, j, iItemX, iItemY, 0f, 1f, 0, 0f));
										Invoke("BM_InvMilk2", 1);
										MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(31, 1, false);
									}
								}
							}
						}
						break;
				}
			}
		}

		// When milk was found, spawning stays stopped until BM_StartWaitMilk at 0.9 s. Otherwise
		// spawning resumes and the stage kind is set at once.
		if (bFlag)
		{
			Invoke("BM_StartWaitMilk", 0.9f);
		}
		else
		{
			bSpawnStop = false;
			Setting_StageKind(1, m_iMissionKind);
		}

	}


	/// <summary>
	/// Per-frame board update that does nothing until bPlayGame is set.
	/// </summary>
	void Process_GameController()
	{
		if (!bPlayGame)
		{
			return;
		}

		// Advances the idle counter that Check_DontMoveCookie starts and reads.
		if (m_iProcessStopCnt > 0)
		{
			m_iProcessStopCnt++;
		}

		bool t_bFlag;

		//지워지는 도중에 파괴된 오브젝트는 알림
		for (int i = 0; i < lMovingCookie.size; i++)
		{
			// Null or inactive entries are dropped, and the scan restarts from 0 because the list
			// shifted.
			if (lMovingCookie[i] == null || !lMovingCookie[i].gameObject.activeInHierarchy)
			{
				lMovingCookie.Remove(lMovingCookie[i]);
				i = -1;
			}
		}

		// 쿠키가 움직일 수 있는 상황인지 체크함
		t_bFlag = true;
		// The swap is resolved only after no cookie in the 9x9 window is moving.
		for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
		{
			for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
			{
				if (m_acCookie[i, j] != null && m_acCookie[i, j].bMoving)
				{
					t_bFlag = false;
					break;
				}
			}
			if (!t_bFlag)
			{
				break;
			}
		}
		if (t_bFlag)
		{
			t_bFlag = true;
			for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
			{
				for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
				{
					// A settled cookie with iMatching 2 that still forms a match means the
					// player's swap made a match.
					if (m_acCookie[i, j] != null && m_acCookie[i, j].iMatching == 2 && !m_acCookie[i, j].bMoving && !m_acCookie[i, j].bShowtime && Check_CookieMathching(i, j, 1, false) > 0)
					{
						t_bFlag = false;
					}
				}
			}
			// On a match the swap is kept. BM_SetMoveCnt is called, a no-match recheck is
			// requested, the test counters grow, and both swapped cells check water drops. The ?.
			// skips empty cells.
			if (!t_bFlag && bUserTouchingMovingCookie)
			{
				// 이동시킨 쿠키만 다시 원위치
				bUserTouchingMovingCookie = false;
				BM_SetMoveCnt(1, false, true);

				// 자동 매칭 체크를 다시함.
				m_bCheckNoMatchingCookie = true;

				if (m_bSetCharTestLvBlc)
				{
					m_iSetCharTestLvBlcMoveCnt++;
				}
				if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
				{
					MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapMvCnt[m_iIngameMapNum]++;
					MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearMvCnt++;
				}

				m_acCookie[iMvSelIdx2, iMvSelIdx1]?.CheckWaterDrop();
				m_acCookie[iMvTarIdx2, iMvTarIdx1]?.CheckWaterDrop();
			}
			// Without a match, both cookies are flagged bIsBack and moved back to each other's
			// places.
			if (t_bFlag && bUserTouchingMovingCookie)
			{
				bUserTouchingMovingCookie = false;

				m_acCookie[iMvSelIdx2, iMvSelIdx1].bIsBack = true;
				StartCoroutine(m_acCookie[iMvSelIdx2, iMvSelIdx1].BM_TouchMoveCookie(iMvSelIdx2, iMvSelIdx1, iMvTarIdx2, iMvTarIdx1, false, true));
				m_acCookie[iMvTarIdx2, iMvTarIdx1].bIsBack = true;
				StartCoroutine(m_acCookie[iMvTarIdx2, iMvTarIdx1].BM_TouchMoveCookie(iMvTarIdx2, iMvTarIdx1, iMvSelIdx2, iMvSelIdx1, true, true));
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(0, 0, false);
			}
		}


		// Scans the whole map for an empty, non-block cookie tile that a cookie can enter or is
		// already heading into. Finding one turns on bChkAutoMoveCookie.
		t_bFlag = false;
		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				if (!BM_IsBlockTile(i, j) && BM_IsCookieTile(i, j) && m_acCookie[i, j] == null && (BM_CanComingCookie(i, j) || IsComingCookie(i, j)))
				{
					bChkAutoMoveCookie = true;
					t_bFlag = true;
					break;
				}
			}
			if (t_bFlag)
			{
				break;
			}
		}
		if (!t_bFlag)
		{
			bChkAutoMoveCookie = false;
			// Once no tile needs filling, this counts frames: 2, 3, then 4 on the third frame,
			// when lMovingCookie is cleared and the count parks at -1. A tile needing fill resets
			// it to 0.
			if(m_bChkMovingCookieCnt == 0)
			{
				m_bChkMovingCookieCnt = 1;
			}
		}
		else
		{
			m_bChkMovingCookieCnt = 0;
		}
		if(m_bChkMovingCookieCnt > 0)
		{
			m_bChkMovingCookieCnt++;
			if(m_bChkMovingCookieCnt > 3)
			{
				lMovingCookie.Clear();
				m_bChkMovingCookieCnt = -1;
			}
		}
			
		// Showtime runs before the idle check, so its flags count in this frame's
		// Check_DontMoveCookie.
		Process_ShowTime();

		m_bNoMoveNoShow = false;
		// On a fully idle window, the pending no-match check runs, m_bNoMoveNoShow is set for
		// BM_Process_Boss, and the tutorial ticks.
		if (Check_DontMoveCookie(11))
		{
			t_bFlag = true;
			for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
			{
				for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
				{
					if (m_acCookie[i, j] != null && (m_acCookie[i, j].bDontMove || m_acCookie[i, j].bShowtime || m_acCookie[i, j].bDying || m_acCookie[i, j].iMatching > 0 || m_acCookie[i, j].bMoving))
					{
						t_bFlag = false;
						break;
					}
				}
				if (!t_bFlag)
				{
					break;
				}
			}
			if (t_bFlag)
			{
				if (m_bCheckNoMatchingCookie)
				{
					m_bCheckNoMatchingCookie = false;
					BM_CheckNoMatchingCookie(0);
				}
				m_bNoMoveNoShow = true;

				if (MonoSingleton<TutorialControl>.Instance._Use)
				{
					MonoSingleton<TutorialControl>.Instance.Process();
				}

				// Six or more auto matches start showtime 0 with that count, except in test level
				// mode. The count resets either way.
				if(m_iAutoMatchingCnt >= 6 &&
						!MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
				{
					BM_SetShowtime(0, true);
					iShowtimeValue = m_iAutoMatchingCnt;
				}
				m_iAutoMatchingCnt = 0;
				
				if(iCheckHintCnt == 0)
				{
					iCheckHintCnt = 1;
				}
			}
		}


		if (bChkAutoMoveCookie)
		{
			bool bProcessFlag = false;
			// 1. 자동이동 쿠키처리를 위한 부분.
			if (!bSpawnStop)
			{
				// Auto moves and spawns run only while spawning is not stopped. Cookies that are
				// the source or target of a pending showtime explosion stay put.
				for (int i = 0; i < m_iMapSizeH; i++)
				{
					for (int j = 0; j < m_iMapSizeW; j++)
					{
						if (m_acCookie[i, j] != null && BM_IsMovingCookieTile(i, j))
						{
							if (!m_acCookie[i, j].bDontMove && !m_acCookie[i, j].bShowtime)
							{
								t_bFlag = true;
								for (int k = 0; k < lShowtimeExplode.Count; k++)
								{
									if (lShowtimeExplode[k].iIdxY == i && lShowtimeExplode[k].iIdxX == j || lShowtimeExplode[k].iTarIdxY == i && lShowtimeExplode[k].iTarIdxX == j)
									{
										t_bFlag = false;
										break;
									}
								}

								if (t_bFlag && BM_Process_AutoMove(i, j))
								{
									bProcessFlag = true;
								}
							}
						}
						else if(BM_IsBlockTile(i, j) == false && 
								BM_IsCookieTile(i, j) && 
								IsComingCookie(i, j) == false &&
								Process_SpawnBlock(i, j, true) == true )
						{
							// An empty cookie tile with nothing arriving gets a spawn attempt.
							bProcessFlag = true;
						}
					}
				}
			}

		}
        else if (m_iMissionKind == 8 && _WaterDropCount < _WaterDropSpawnCount)
        {
			// Mission kind 8 asks for a water drop when no tile needs filling and fewer drops than
			// _WaterDropSpawnCount exist.
			_InsertWaterDrop = true;
		}

	} // void Process_GameContgroller()





} //class BM_cGameController :MonoSingleton<BM_cGameController>
