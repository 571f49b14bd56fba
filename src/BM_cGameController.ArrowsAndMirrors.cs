/*
 * Three board mechanics of the game controller run here as endless coroutines: a smoke and pulse
 * animation for each VolcaChoco entry, arrows that fly across the board clearing blocks and
 * bouncing off mirror tiles or passing through pipes, and mirrors that copy nearby selections into
 * their reflected cell and play their own sprite animations. Each mechanic keeps its per-item
 * records in a list (m_lVolcaChocoInfo, m_lArrowInfo, m_lMirrorInfo); the code copies an entry
 * out, changes it and stores it back by index. Cells map to local positions under trCookieRoot as
 * x = column * TILE_SIZE and y = -row * TILE_SIZE. The playable window is the 9 by 9 block that
 * starts at column m_iStartTile1 and row m_iStartTile2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Firebase.Messaging;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> {

	/// <summary>
	/// Ticks every 0.1 s for as long as the coroutine runs. Each tick advances every entry's smoke
	/// frame and, unless the entry is in its colour animation, pulses the overlay that matches its
	/// current step.
	/// </summary>
	IEnumerator BM_CoProcess_VolcaChoco() {
		int iFrmCnt = 0;
		_sVolcaChocoInfo sVolcaInfo;

		while (true) {
			++iFrmCnt;
			// Wraps the shared tick counter back to 0 so it never overflows. The counter only
			// drives the modulo-6 pulse below.
			if (iFrmCnt > 199999999) iFrmCnt = 0;

			for (int i = 0; i < m_lVolcaChocoInfo.Count; ++i) {
				sVolcaInfo = m_lVolcaChocoInfo[i];

				++sVolcaInfo.iVolcaChocoSmokeCnt;
				// The smoke counter cycles through 0..6, so the sprite index runs from 279 to 285
				// and then back to 279.
				if (sVolcaInfo.iVolcaChocoSmokeCnt > 6) sVolcaInfo.iVolcaChocoSmokeCnt = 0;
				sVolcaInfo.goVolcaChocoSmokeObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[279 + sVolcaInfo.iVolcaChocoSmokeCnt];

				if (!sVolcaInfo.bColorAni) {
					switch (sVolcaInfo.iVolcaChocoStep) {
						case 1:
							if (sVolcaInfo.goVolcaChoco2StepObj != null) {
								// The size is cast to float before dividing, so a size of 2 gives
								// about 0.667 instead of 0. A size of 3 gives scale 1 and a size
								// of 6 gives 2.
								float fScale = (float)sVolcaInfo.iVolcaChocoSize / 3f;
								// Six ticks (0.6 s) make one squash cycle. Ticks 1 and 4 match no
								// case and keep the previous values, so the y-scale goes 1, 1,
								// 0.95, 0.9, 0.9, 0.95 and alpha dips in step with it.
								switch (iFrmCnt % 6) {
									case 0:
										sVolcaInfo.goVolcaChoco2StepObj.transform.localScale = new Vector3(1f * fScale, 1f * fScale, 1f);
										sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
										break;
									case 2:
										sVolcaInfo.goVolcaChoco2StepObj.transform.localScale = new Vector3(1f * fScale, 0.95f * fScale, 1f);
										sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
										break;
									case 3:
										sVolcaInfo.goVolcaChoco2StepObj.transform.localScale = new Vector3(1f * fScale, 0.9f * fScale, 1f);
										sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.7f);
										break;
									case 5:
										sVolcaInfo.goVolcaChoco2StepObj.transform.localScale = new Vector3(1f * fScale, 0.95f * fScale, 1f);
										sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
										break;
								}
							}
							break;
						case 2:
							if (sVolcaInfo.goVolcaChoco3StepObj != null) {
								float fScale = (float)sVolcaInfo.iVolcaChocoSize / 3f;
								// Same cycle as step 1, but with a shallower squash (0.97 and
								// 0.94) and a slightly different alpha.
								switch (iFrmCnt % 6) {
									case 0:
										sVolcaInfo.goVolcaChoco3StepObj.transform.localScale = new Vector3(1f * fScale, 1f * fScale, 1f);
										sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
										break;
									case 2:
										sVolcaInfo.goVolcaChoco3StepObj.transform.localScale = new Vector3(1f * fScale, 0.97f * fScale, 1f);
										sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
										break;
									case 3:
										sVolcaInfo.goVolcaChoco3StepObj.transform.localScale = new Vector3(1f * fScale, 0.94f * fScale, 1f);
										sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.72f);
										break;
									case 5:
										sVolcaInfo.goVolcaChoco3StepObj.transform.localScale = new Vector3(1f * fScale, 0.97f * fScale, 1f);
										sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.85f);
										break;
								}
							}
							break;
					}
				}

				// Stores the changed copy back; smoke and pulse progress would be lost without it.
				m_lVolcaChocoInfo[i] = sVolcaInfo;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Runs once per frame. An arrow first waits out its activation countdown, then is spawned as a
	/// sprite and tweened across the board. At each cell centre it reaches, it can be stopped,
	/// reflected, routed through a pipe or left to clear blocks. Showtime type 14 stays on while
	/// any arrow is pending or flying.
	/// </summary>
	IEnumerator BM_CoProcess_Arrow() {
		Vector3 v3Start = new Vector3();
		_sArrowInfo sArrowInfo;
		bool bCheck;
		int iDrawX;
		int iDrawY;
		int iMvIdx1 = 0;
		int iMvIdx2 = 0;
		int iCenX, iCenY;
		int iSelX, iSelY;

		_sTileInfo sTile;
		bool bCheckPipe;
		int iPipeDir;
		int iBaseX, iBaseY;
		int[] iTempDir = new int[3];

		while (true) {
			// Stays true only if no arrow is counting down or in flight this frame; that decides
			// at the end whether showtime 14 is switched off.
			bCheck = true;
			for (int i = 0; i < m_lArrowInfo.Count; ++i) {
				sArrowInfo = m_lArrowInfo[i];

				if (sArrowInfo.iArrowActiveCnt > 0) {
					bCheck = false;
					if (!bShowtimePlay) {
						BM_SetShowtime(14, true);
					}

					++sArrowInfo.iArrowActiveCnt;
					// The countdown is counted up: an arrow whose counter was set to 1 spawns
					// after 15 more frames, when the counter reaches 16, and the counter returns
					// to 0.
					if (sArrowInfo.iArrowActiveCnt > 15) {
						sArrowInfo.iArrowActiveCnt = 0;
						if (sArrowInfo.goArrowObjShow != null) {
							Destroy(sArrowInfo.goArrowObjShow);
							sArrowInfo.goArrowObjShow = null;
						}

						iMvIdx1 = sArrowInfo.ix;
						iMvIdx2 = sArrowInfo.iy;
						iDrawX = iMvIdx1 * TILE_SIZE;
						iDrawY = -iMvIdx2 * TILE_SIZE;

						StartCoroutine(BM_CoStartInGameEf(87, null, -1, -1, iDrawX, iDrawY, 0f, 0f, 0, 0f));

						// Clears layer 3 of the arrow's start cell when the flying sprite replaces
						// it.
						BM_SetBlockImg(iMvIdx2, iMvIdx1, 3, null);

						sArrowInfo.goArrowObj = Instantiate(m_goBlocks) as GameObject;
						sArrowInfo.trsArrow = sArrowInfo.goArrowObj.transform;
						sArrowInfo.trsArrow.parent = trCookieRoot;

						sArrowInfo.goArrowObj.layer = (int)BM_eLayer.TILE;
						sArrowInfo.goArrowObj.GetComponent<SpriteRenderer>().sortingOrder = 0;
						sArrowInfo.goArrowObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[183];

						m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE, 1f);
						sArrowInfo.trsArrow.localPosition = m_v3SetValue;

						// BM_SetMovingArrow reads the entry from the list, so the new object must
						// be stored first. The entry is then reloaded because that call writes
						// bStart and the rotation back.
						m_lArrowInfo[i] = sArrowInfo;
						BM_SetMovingArrow(i, iMvIdx2, iMvIdx1);
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(37);

						sArrowInfo = m_lArrowInfo[i];
					}
				}

				if (sArrowInfo.goArrowObj) {
					bCheck = false;
					if (!bShowtimePlay) {
						BM_SetShowtime(14, true);
					}

					if (sArrowInfo.bStart) {
						Vector3 v3Temp = sArrowInfo.trsArrow.localPosition;
						iDrawX = (int)v3Temp.x;
						iDrawY = (int)sArrowInfo.trsArrow.localPosition.y;

						// Converts the local position back to a cell. The 37 offset shifts the
						// point before integer division; for example, with a tile size above 37, x
						// = 2 * TILE_SIZE - 30 gives column 2.
						iSelX = (iDrawX + 37) / TILE_SIZE;
						iSelY = -(iDrawY - 37) / TILE_SIZE;

						// Leaving the window by more than two cells ends the flight. This path
						// continues before the write-back at the end of the loop.
						if (iSelX < m_iStartTile1 - 2 || iSelX >= (m_iStartTile1 + 9 + 2) ||
							iSelY < m_iStartTile2 - 2 || iSelY >= (m_iStartTile2 + 9 + 2)) {
							Destroy(sArrowInfo.goArrowObj);
							sArrowInfo.goArrowObj = null;
							continue;
						}

						// Inside the two-cell margin but outside the window, the arrow keeps
						// flying and affects nothing.
						if (iSelX < m_iStartTile1 || iSelX >= (m_iStartTile1 + 9)) {
							continue;
						}
						if (iSelY < m_iStartTile2 || iSelY >= (m_iStartTile2 + 9)) {
							continue;
						}

						// Each cell is acted on once; iTarx/iTary remember the last cell handled.
						if (iSelX == sArrowInfo.iTarx && iSelY == sArrowInfo.iTary) {
							m_lArrowInfo[i] = sArrowInfo;
							continue;
						}

						iCenX = iSelX * TILE_SIZE;
						iCenY = -iSelY * TILE_SIZE;
						// Acts only once the arrow is within 30 units of the cell centre on both
						// axes. Until then, the cell's effect waits for a later frame.
						if (!(iCenX - 30 < iDrawX && iCenX + 30 > iDrawX &&
							iCenY - 30 < iDrawY && iCenY + 30 > iDrawY)) {
							m_lArrowInfo[i] = sArrowInfo;
							continue;
						}

						sArrowInfo.iTarx = iSelX;
						sArrowInfo.iTary = iSelY;

						sTile = m_asTile[iSelY, iSelX];
						// When removal of kind 4 succeeds on this cell, the arrow is destroyed
						// there and its flight ends.
						if (BM_RemoveTileBlock(4, iSelY, iSelX, 0)) {
							Destroy(sArrowInfo.goArrowObj);
							sArrowInfo.goArrowObj = null;
							m_lArrowInfo[i] = sArrowInfo;
							continue;
						}

						if (BM_CheckArrow(iSelY, iSelX)) {
							m_lArrowInfo[i] = sArrowInfo;
							continue;
						}

						// Mirror tile values 11..16 reflect the arrow. Even values flip the
						// vertical part of the direction: 1 and 2 swap, 5 and 7 swap, 6 and 8
						// swap. Odd values flip the horizontal part: 3 and 4 swap, 5 and 6 swap, 7
						// and 8 swap. A direction with no case here passes through unchanged. Each
						// reflection restarts the tween from this cell.
						if (sTile.i4B_123 >= 11 && sTile.i4B_123 <= 16) {
							switch (sTile.i4B_123 % 2) {
								case 0:
									switch (sArrowInfo.iArrowDir) {
										case 1:
											sArrowInfo.iArrowDir = 2;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 2:
											sArrowInfo.iArrowDir = 1;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 5:
											sArrowInfo.iArrowDir = 7;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 7:
											sArrowInfo.iArrowDir = 5;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 8:
											sArrowInfo.iArrowDir = 6;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 6:
											sArrowInfo.iArrowDir = 8;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
									}
									break;
								case 1:
									switch (sArrowInfo.iArrowDir) {
										case 3:
											sArrowInfo.iArrowDir = 4;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 4:
											sArrowInfo.iArrowDir = 3;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 5:
											sArrowInfo.iArrowDir = 6;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 7:
											sArrowInfo.iArrowDir = 8;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 8:
											sArrowInfo.iArrowDir = 7;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
										case 6:
											sArrowInfo.iArrowDir = 5;
											m_lArrowInfo[i] = sArrowInfo;
											BM_SetMovingArrow(i, iSelY, iSelX);
											sArrowInfo = m_lArrowInfo[i];
											break;
									}
									break;
							}
						} else if (BM_IsPipeImgTile(iSelY, iSelX)) {
							// Entering from the pipe's in side: the arrow is accepted if it moves
							// in the pipe's in-direction or in either of the two directions
							// GetSideDirMoving returns for it. It then jumps to the out cell and
							// leaves in the out-direction.
							if (sTile.iD1_34 > 0) {
								bCheckPipe = false;
								iPipeDir = m_asPipeInfo[sTile.iD1_34].iPipeInDir;
								iTempDir[0] = iPipeDir;
								iTempDir[1] = GetSideDirMoving(iTempDir[0], 0);
								iTempDir[2] = GetSideDirMoving(iTempDir[0], 1);
								for (int j = 0; j < 3; ++j) {
									if (iTempDir[j] == sArrowInfo.iArrowDir) {
										bCheckPipe = true;
										break;
									}
								}
								if (bCheckPipe) {
									iBaseX = m_asPipeInfo[sTile.iD1_34].iPipeOutTileX;
									iBaseY = m_asPipeInfo[sTile.iD1_34].iPipeOutTileY;

									sArrowInfo.ix = iBaseX;
									sArrowInfo.iy = iBaseY;
									sArrowInfo.iArrowDir = m_asPipeInfo[sTile.iD1_34].iPipeOutDir;
									v3Start.Set(iBaseX * TILE_SIZE, -iBaseY * TILE_SIZE, 0f);
									sArrowInfo.trsArrow.localPosition = v3Start;

									m_lArrowInfo[i] = sArrowInfo;
									BM_SetMovingArrow(i, iBaseY, iBaseX);
									sArrowInfo = m_lArrowInfo[i];
								}
							}
							// Entering from the out side works in reverse. The accepted directions
							// come from BM_GetBlockBackDir of the out-direction, and the arrow
							// jumps to the in cell with the in-direction. A cell that has both
							// links can trigger both in the same frame.
							if (sTile.iD1_56 > 0) {
								bCheckPipe = false;

								iBaseX = m_asPipeInfo[sTile.iD1_56].iPipeOutTileX;
								iBaseY = m_asPipeInfo[sTile.iD1_56].iPipeOutTileY;
								iPipeDir = BM_GetBlockBackDir(m_asPipeInfo[sTile.iD1_56].iPipeOutDir, iBaseY, iBaseX);

								iTempDir[0] = iPipeDir;
								iTempDir[1] = GetSideDirMoving(iTempDir[0], 0);
								iTempDir[2] = GetSideDirMoving(iTempDir[0], 1);
								for (int j = 0; j < 3; ++j) {
									if (iTempDir[j] == sArrowInfo.iArrowDir) {
										bCheckPipe = true;
										break;
									}
								}
								if (bCheckPipe) {
									iBaseX = m_asPipeInfo[sTile.iD1_56].iPipeInTileX;
									iBaseY = m_asPipeInfo[sTile.iD1_56].iPipeInTileY;
									sArrowInfo.ix = iBaseX;
									sArrowInfo.iy = iBaseY;

									sArrowInfo.iArrowDir = m_asPipeInfo[sTile.iD1_56].iPipeInDir;
									v3Start.Set(iBaseX * TILE_SIZE, -iBaseY * TILE_SIZE, 0f);
									sArrowInfo.trsArrow.localPosition = v3Start;

									m_lArrowInfo[i] = sArrowInfo;
									BM_SetMovingArrow(i, iBaseY, iBaseX);
									sArrowInfo = m_lArrowInfo[i];
								}
							}
						} else {
							while (BM_RemoveTileBlock(0, iSelY, iSelX, 0));
							while (BM_RemoveTileBlock(2, iSelY, iSelX, 2));
							while (BM_RemoveTileBlock(3, iSelY, iSelX, 0));
						}
					}
				}

				m_lArrowInfo[i] = sArrowInfo;
			}

			// Showtime is ended only when no arrow remains and the running showtime is the one
			// arrows started.
			if (bCheck && bShowtimePlay && iShowtimeType == 14) BM_SetShowtime(0, false);

			yield return null;
		}
	}

	/// <summary>
	/// Points the arrow's sprite along iArrowDir and tweens it 18 cells (TILE_SIZE * 6 * 3) along
	/// that direction over 3 s, which is 6 cells per second. Diagonals move 18 cells on each axis.
	/// The entry at index i is read, given bStart, and stored back.
	/// </summary>
	void BM_SetMovingArrow(int i, int nTarIdx2, int nTarIdx1) {
		_sArrowInfo sArrowInfo;

		Vector3 v3From = new Vector3();
		Vector3 v3To = new Vector3();

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(36);

		sArrowInfo = m_lArrowInfo[i];
		// Direction codes map to rotations: 1 is down (0°) and 2 is up (180°); 3 is left and 4 is
		// right; 5 is down-left, 7 is up-left, 8 is up-right and 6 is down-right. A code with no
		// case keeps the old rotation and makes the target equal the start, so the arrow does not
		// move.
		switch (sArrowInfo.iArrowDir) {
			case 1:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -0f));
				break;
			case 2:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				break;
			case 3:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
				break;
			case 4:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
				break;
			case 5:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -45f));
				break;
			case 7:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -135f));
				break;
			case 8:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -225f));
				break;
			case 6:
				sArrowInfo.trsArrow.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -315f));
				break;
		}
		sArrowInfo.bStart = true;

		TweenPosition twPos = sArrowInfo.goArrowObj.GetComponent<TweenPosition>();
		// First launch: the tween component is added and starts exactly at the given cell.
		if (twPos == null) {
			twPos = sArrowInfo.goArrowObj.AddComponent<TweenPosition>();
			v3From.Set((float)nTarIdx1 * TILE_SIZE, (float)-nTarIdx2 * TILE_SIZE, 0f);
			twPos.from = v3From;
			twPos.duration = 3f;
			twPos.PlayForward();

			v3To = v3From;
			switch (sArrowInfo.iArrowDir) {
				case 1:
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
				case 2:
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 3:
					v3To.x -= TILE_SIZE * 6f * 3;
					break;
				case 4:
					v3To.x += TILE_SIZE * 6f * 3;
					break;
				
				case 5:
					v3To.x -= TILE_SIZE * 6f * 3;
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
				case 7:
					v3To.x -= TILE_SIZE * 6f * 3;
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 8:
					v3To.x += TILE_SIZE * 6f * 3;
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 6:
					v3To.x += TILE_SIZE * 6f * 3;
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
			}
			twPos.to = v3To;
		} else {
			// Later launches start from wherever the sprite is now, which can be up to 30 units
			// off centre after a reflection. The end point is still measured from the given cell,
			// so the path stays on that cell's line.
			twPos.SetStartToCurrentValue();
			twPos.ResetToBeginning();
			twPos.duration = 3f;

			v3To.Set((float)nTarIdx1 * TILE_SIZE, (float)-nTarIdx2 * TILE_SIZE, 0f);
			switch (sArrowInfo.iArrowDir) {
				case 1:
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
				case 2:
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 3:
					v3To.x -= TILE_SIZE * 6f * 3;
					break;
				case 4:
					v3To.x += TILE_SIZE * 6f * 3;
					break;

				case 5:
					v3To.x -= TILE_SIZE * 6f * 3;
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
				case 7:
					v3To.x -= TILE_SIZE * 6f * 3;
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 8:
					v3To.x += TILE_SIZE * 6f * 3;
					v3To.y += TILE_SIZE * 6f * 3;
					break;
				case 6:
					v3To.x += TILE_SIZE * 6f * 3;
					v3To.y -= TILE_SIZE * 6f * 3;
					break;
			}
			twPos.to = v3To;

			twPos.PlayForward();
		}

		m_lArrowInfo[i] = sArrowInfo;
	}

	/// <summary>
	/// Looks for live mirrors within 4 cells of the selected cell along their axis, in the same row
	/// for axis 0 or the same column for axis 1. For each one, it records the reflected target cell
	/// and animates the selected sprite flying into the mirror.
	/// </summary>
	void BM_CheckMirrorData(int nSelIdx2, int nSelIdx1, Sprite sprImg) {
		if (m_lMirrorInfo.Count == 0) return;

		int iTarIdx1 = 0, iTarIdx2 = 0;
		float fSelPosX, fSelPosY;
		bool bFind = false;

		_sMirrorInfo sMirrorInfo;
		_sMirrorData sMirrorData, sTempMirrorData;
		for (int i = 0; i < m_lMirrorInfo.Count; ++i) {
			bFind = false;
			sMirrorInfo = m_lMirrorInfo[i];

			if (!sMirrorInfo.bMirrorLive) continue;

			if (sMirrorInfo.iMirrorDir == 0) { // X
				if (sMirrorInfo.iPosy == nSelIdx2 && Mathf.Abs(sMirrorInfo.iPosx - nSelIdx1) <= 4) {
					bFind = true;
				}
			} else if (sMirrorInfo.iMirrorDir == 1) {  // Y
				if (sMirrorInfo.iPosx == nSelIdx1 && Mathf.Abs(sMirrorInfo.iPosy - nSelIdx2) <= 4) {
					bFind = true;
				}
			}
			
			// Reflects the selection across the mirror's axis. For example, a mirror at column 4
			// and a selection at column 2 give target column 6, which is 4 + (4 - 2). Axis 1
			// reflects the row the same way.
			if (sMirrorInfo.iMirrorDir == 0) {
				iTarIdx1 = sMirrorInfo.iPosx + (sMirrorInfo.iPosx - nSelIdx1);
				iTarIdx2 = sMirrorInfo.iPosy;
			} else if (sMirrorInfo.iMirrorDir == 1) {
				iTarIdx1 = sMirrorInfo.iPosx;
				iTarIdx2 = sMirrorInfo.iPosy - (nSelIdx2 - sMirrorInfo.iPosy);
			}

			// The bounds and block-tile checks run even when the mirror is not in range; a failing
			// target skips that mirror.
			if (iTarIdx1 < m_iStartTile1 || iTarIdx1 >= m_iStartTile1 + 9) continue;
			if (iTarIdx2 < m_iStartTile2 || iTarIdx2 >= m_iStartTile2 + 9) continue;
			if (BM_IsBlockTile(iTarIdx2, iTarIdx1)) continue;

			if (bFind) {
				bFind = false;
				sMirrorInfo = m_lMirrorInfo[i];
				// Skips a cell this mirror has already recorded, so repeated calls for the same
				// selection add no duplicate data.
				if (sMirrorInfo.lMirrorData.Count == 0) {
					bFind = true;
				} else {
					bFind = true;
					for (int j = 0; j < sMirrorInfo.lMirrorData.Count; ++j) {
						sTempMirrorData = sMirrorInfo.lMirrorData[j];
						if (sTempMirrorData.iSely == nSelIdx2 && sTempMirrorData.iSelx == nSelIdx1) {
							bFind = false;
							break;
						}
					}
				}

				if (bFind) {
					// The activation effect (type 19, tagged with the mirror index) is started
					// only while the mirror has no active-effect object.
					if (sMirrorInfo.goMirrorActiveEf == null) {
						fSelPosX = sMirrorInfo.iPosx * TILE_SIZE;
						fSelPosY = -sMirrorInfo.iPosy * TILE_SIZE;
						StartCoroutine(BM_CoStartInGameEf(19, null, i, -1, (int)fSelPosX, (int)fSelPosY, 0f, 0f, 0, 0f));
					}

					sMirrorData = new _sMirrorData();
					sMirrorData.iSely = nSelIdx2;
					sMirrorData.iSelx = nSelIdx1;
					sMirrorData.iTarx = iTarIdx1;
					sMirrorData.iTary = iTarIdx2;

					sMirrorData.sBaseInfo = new _sTileInfo();
					sMirrorData.sModiInfo = new _sTileInfo();
					// sBaseInfo keeps the selected cell's tile state as it is at this moment;
					// sModiInfo is left at its default.
					sMirrorData.sBaseInfo = m_asTile[nSelIdx2, nSelIdx1];

					// Only the entry's lMirrorData collection is changed here; the entry itself is
					// not written back to m_lMirrorInfo.
					sMirrorInfo.lMirrorData.Add(sMirrorData);
					// Called with the mirror's own cell as the destination, so the sprite shrinks
					// and spins into the mirror rather than flying to the reflected cell.
					BM_StartMirrorShow(0, sMirrorData.iSely, sMirrorData.iSelx, sMirrorInfo.iPosy, sMirrorInfo.iPosx, sprImg, 0.5f);
				}
			}
		}
	}

	/// <summary>
	/// Takes an object from m_opIngameObj, shows sprImg on it and tweens position, scale and
	/// rotation over fDurTime; BM_SelfDestroyPool is handed the same duration. Kind 0 shrinks from
	/// 1 to 0.5 and spins 0° to 360°; any other kind grows and spins in reverse.
	/// </summary>
	void BM_StartMirrorShow(int iKind, int iSelIdx2, int iSelIdx1, int iTarIdx2, int iTarIdx1, Sprite sprImg, float fDurTime = 0.5f) {
		GameObject goTemp = m_opIngameObj.OPool_NewItem();
		goTemp.transform.parent = trCookieRoot;

		goTemp.layer = (int)BM_eLayer.TILE;
		goTemp.GetComponent<SpriteRenderer>().sortingOrder = 0;
		goTemp.GetComponent<SpriteRenderer>().sprite = sprImg;

		// m_v3SetValue is a shared scratch vector. Reusing it is fine because Vector3 is a struct,
		// so each assignment copies the value. The start sits at z 1 while the tween runs at z 0.
		m_v3SetValue.Set((float)iSelIdx1 * TILE_SIZE, (float)-iSelIdx2 * TILE_SIZE, 1f);
		goTemp.transform.localPosition = m_v3SetValue;
		goTemp.transform.localScale = new Vector3(1f, 1f, 1f);
		goTemp.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

		StartCoroutine(goTemp.GetComponent<BM_cSelfDestroy>().BM_SelfDestroyPool(m_opIngameObj, goTemp, fDurTime));

		TweenPosition gTotalPosition = goTemp.GetComponent<TweenPosition>();
		gTotalPosition.ResetToBeginning();

		m_v3SetValue.Set((float)iSelIdx1 * TILE_SIZE, (float)-iSelIdx2 * TILE_SIZE, 0f);
		gTotalPosition.from = m_v3SetValue;

		m_v3SetValue.Set((float)iTarIdx1 * TILE_SIZE, (float)-iTarIdx2 * TILE_SIZE, 0f);
		gTotalPosition.to = m_v3SetValue;

		gTotalPosition.duration = fDurTime;
		gTotalPosition.PlayForward();

		TweenScale gTotalScale = goTemp.GetComponent<TweenScale>();
		gTotalScale.ResetToBeginning();

		if (iKind == 0) {
			gTotalScale.from = new Vector3(1f, 1f, 1f);
			gTotalScale.to = new Vector3(0.5f, 0.5f, 1f);
		} else {
			gTotalScale.from = new Vector3(0.5f, 0.5f, 1f);
			gTotalScale.to = new Vector3(1f, 1f, 1f);
		}

		gTotalScale.duration = fDurTime;
		gTotalScale.PlayForward();

		TweenRotation RotationAni = goTemp.GetComponent<TweenRotation>();
		RotationAni.ResetToBeginning();
		// Clears the rotation tween's progress factor so the spin restarts from its beginning.
		RotationAni.mFactor = 0f;

		if (iKind == 0) {
			RotationAni.from = new Vector3(0f, 0f, 0f);
			RotationAni.to = new Vector3(0f, 0f, 360f);
		} else {
			RotationAni.from = new Vector3(0f, 0f, 360f);
			RotationAni.to = new Vector3(0f, 0f, 0f);
		}

		RotationAni.duration = fDurTime;
		RotationAni.PlayForward();
	}

	/// <summary>
	/// Ticks every 0.02 s and ends for good once the mirror list is empty at the start of a pass.
	/// Each mirror whose cell still holds a tile value of 11..16 waits out a 100-pass delay, then
	/// plays either a turn animation or an idle shimmer on layer 2.
	/// </summary>
	IEnumerator BM_CoProcess_Mirror() {
		int iImgN = 0;
		Sprite[] sprTemp = m_asprBlocks;
		int iLayer = 2;
		_sMirrorInfo sMirrorInfo;
		while (true) {
			if (m_lMirrorInfo.Count == 0) break;

			for (int i = 0; i < m_lMirrorInfo.Count; ++i) {
				sMirrorInfo = m_lMirrorInfo[i];

				if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 < 11 ||
					m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 > 16) continue;

				// A counter of -1 skips the delay. Otherwise the counter climbs from 0, and on the
				// 100th increment the mirror starts animating. The counter then keeps rising until
				// an animation resets it, so the wait gates both animation types.
				if (sMirrorInfo.iMirrorProcCnt > -1) {
					if (100 > ++sMirrorInfo.iMirrorProcCnt) {
						m_lMirrorInfo[i] = sMirrorInfo;
						continue;
					}
				}

				// Idle shimmer is played only by tile values 15 and 16. Value 15 shows frames
				// 119..123 and value 16 shows 137..141, then each returns to its base sprite (14
				// or 15) and restarts the delay.
				if (sMirrorInfo.iMirrorAniType == 0) {
					if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 == 15) {
						if (sMirrorInfo.iMirrorAniCnt >= 5) {
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[14]);
							sMirrorInfo.iMirrorAniCnt = 0;
							sMirrorInfo.iMirrorProcCnt = 0;
						} else {
							iImgN = 119 + sMirrorInfo.iMirrorAniCnt++;
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
						}
						m_lMirrorInfo[i] = sMirrorInfo;
					} else if (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123 == 16) {
						if (sMirrorInfo.iMirrorAniCnt >= 5) {
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[15]);
							sMirrorInfo.iMirrorAniCnt = 0;
							sMirrorInfo.iMirrorProcCnt = 0;
						} else {
							iImgN = 137 + sMirrorInfo.iMirrorAniCnt++;
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
						}
						m_lMirrorInfo[i] = sMirrorInfo;
					}
				} else {
					// The base sprite is the tile value minus one, so 11 maps to 10 and 16 maps to
					// 15.
					switch (m_asTile[sMirrorInfo.iPosy, sMirrorInfo.iPosx].i4B_123) {
						case 11: iImgN = 10; break;
						case 12: iImgN = 11; break;
						case 13: iImgN = 12; break;
						case 14: iImgN = 13; break;
						case 15: iImgN = 14; break;
						case 16: iImgN = 15; break;
					}
					if (sMirrorInfo.iMirrorDir == 0) {
						// The turn animation plays 11 frames, 106..116 for axis 0 or 124..134 for
						// axis 1. It then sets the base sprite and returns to idle. iMirrorProcCnt
						// is not reset here, so a value-15 or value-16 mirror can start its
						// shimmer on the next pass.
						if (sMirrorInfo.iMirrorAniCnt >= 11) {
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							sMirrorInfo.iMirrorAniCnt = 0;
							sMirrorInfo.iMirrorAniType = 0;
						} else {
							iImgN = 106 + sMirrorInfo.iMirrorAniCnt++;
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
						}
						m_lMirrorInfo[i] = sMirrorInfo;
					} else if (sMirrorInfo.iMirrorDir == 1) {
						if (sMirrorInfo.iMirrorAniCnt >= 11) {
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
							sMirrorInfo.iMirrorAniCnt = 0;
							sMirrorInfo.iMirrorAniType = 0;
						} else {
							iImgN = 124 + sMirrorInfo.iMirrorAniCnt++;
							BM_SetBlockImg(sMirrorInfo.iPosy, sMirrorInfo.iPosx, iLayer, sprTemp[iImgN]);
						}
						m_lMirrorInfo[i] = sMirrorInfo;
					}
				}
			}

			yield return new WaitForSeconds(0.02f);
		}
	}
}
