/*
 * Builds and animates the board side of the game controller. BM_SettingCreateCookie reads each
 * tile's code in m_asTile and places fixed or random cookies into m_acCookie. If a placed cookie
 * forms a match it cannot avoid, it clears the board through BM_RemoveAllCookie and refills it,
 * and the same pass spawns one gate object per water-drop tile. Endless coroutines redraw the 9x9
 * tile window starting at m_iStartTile2/m_iStartTile1 to animate cage and bomb tiles, while
 * shorter ones fade volcano layers or reset a slot machine counter. BM_CopyTile and BM_CopyTile2
 * copy tile records field by field, and OnCheckedWaterDrop spends the water-drop mission count on
 * a cookie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//bubble ingame logic main
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	public void BM_SetBgIngame ()
	{
		// Despite the name, this only plays a sound chosen by mission kind: index 2 for kind 0,
		// index 1 for any other kind.
		if (m_iMissionKind == 0)
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySound (2);
		else
			MonoSingleton<BM_cAppController>.Instance.BM_PlaySound (1);
	}


	/// <summary>
	/// Waits SKILL_EF_BG_BLACK_TIME seconds, then zeroes the animation count of every slot machine
	/// entry whose index matches, not just the first.
	/// </summary>
	IEnumerator BM_coSlotMachineReset(int iIndex)
	{
		yield return new WaitForSeconds (SKILL_EF_BG_BLACK_TIME);

		for (int i = 0; i < m_lSlotMachineInfo.Count; i++) {
			if (m_lSlotMachineInfo [i].iSlotMachineIndex == iIndex) {
				// The entry is read into a local, changed, and stored back into the list so the
				// change lands in the list itself.
				_sSlotMachineInfo sSlotInfo = m_lSlotMachineInfo [i];
				sSlotInfo.iSlotMachineAniCnt = 0;
				m_lSlotMachineInfo [i] = sSlotInfo;
			}
		}
		yield break;
	}


	/// <summary>
	/// Cross-fades the volcano layers of the entry at iIndex according to its current step, moving
	/// alpha by 0.1 every 0.1 s. It then sets final colours, clears bColorAni and writes the entry
	/// back to m_lVolcaChocoInfo.
	/// </summary>
	IEnumerator BM_VolcanoChocoFireAni(int iIndex)
	{
		Color cColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Color cColor2 = cColor;

		_sVolcaChocoInfo sVolcaInfo = m_lVolcaChocoInfo[iIndex];

		// Sets starting colours and sprites per step. Step 0 fades the third-step object out from
		// its current alpha. Step 1 loads sprite 286+1-1 = 286 into the second-step object and
		// fades it in from 0. Step 2 loads sprite 287 into the third-step object and fades it in
		// while the second-step object fades out from its current alpha.
		switch (sVolcaInfo.iVolcaChocoStep) {
		case 0:
			cColor = sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color;
			break;
		case 1:
			cColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286+sVolcaInfo.iVolcaChocoStep-1];
			break;
		case 2:
			cColor = sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color;
			cColor2 = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = m_asprBlocks[286+sVolcaInfo.iVolcaChocoStep-1];
			break;
		}

		while (true) {
			float fAlpha;
			// Each branch clamps alpha into 0..1, so the exit tests (<= 0 or >= 1) are met exactly
			// even when repeated 0.1 steps do not land on the bound.
			if (sVolcaInfo.iVolcaChocoStep == 0) {
				if (cColor.a <= 0.0f)
					break;
				fAlpha = cColor.a-0.1f;
				if (fAlpha < 0.0f)
					fAlpha = 0.0f;
				cColor = new Color(cColor.r, cColor.g, cColor.b, fAlpha);
				sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = cColor;
			} else {
				if (sVolcaInfo.iVolcaChocoStep == 1) {
					if (cColor.a >= 1.0f) 
						break;
					fAlpha = cColor.a+0.1f;
					if (fAlpha > 1.0f)
						fAlpha = 1.0f;
					cColor = new Color(cColor.r, cColor.g, cColor.b, fAlpha);
					sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = cColor;
				} else if (sVolcaInfo.iVolcaChocoStep == 2) {
					// The loop ends only once the incoming third-step layer reaches full alpha;
					// the outgoing layer simply stays at 0 if it gets there first.
					fAlpha = cColor.a-0.1f;
					if (fAlpha < 0.0f)
						fAlpha = 0.0f;
					cColor = new Color(cColor.r, cColor.g, cColor.b, fAlpha);
					sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = cColor;

					if (cColor2.a >= 1.0f) 
						break;
					fAlpha = cColor2.a+0.1f;
					if (fAlpha > 1.0f)
						fAlpha = 1.0f;
					cColor2 = new Color(cColor2.r, cColor2.g, cColor2.b, fAlpha);
					sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = cColor2;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}

		// After the fade, colours return to opaque white; a layer that faded out also loses its
		// sprite, so it ends hidden by having no sprite rather than by alpha.
		switch (sVolcaInfo.iVolcaChocoStep) {
		case 0:
			sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().sprite = null;
			break;
		case 1:
			sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			break;
		case 2:
			sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			sVolcaInfo.goVolcaChoco2StepObj.GetComponent<SpriteRenderer>().sprite = null;
			sVolcaInfo.goVolcaChoco3StepObj.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			break;
		}

		// The flag is cleared only after the final colours and sprites are in place.
		sVolcaInfo.bColorAni = false;
		m_lVolcaChocoInfo[iIndex] = sVolcaInfo;

		yield break;
	}


	/// <summary>
	/// Turns one cookie into a flying mission object while the water-drop count is above zero. Only
	/// the first duck with bSave false triggers it, so each call uses at most one count and removes
	/// at most one cookie. If every duck is saved, nothing happens and the cookie stays.
	/// </summary>
	public void OnCheckedWaterDrop(int _x, int _y, BM_cCookie _cookie)
	{
		if (this._WaterDropMissionCount <= 0)
			return;

		for (int i = 0; i < m_asDuckInfo.Length; ++i)
		{
			if (m_asDuckInfo[i].bSave == false)
			{
				--this._WaterDropMissionCount;
				// Board coordinates become UI-local positions, with axis 0 for x and axis 1 for y.
				float posX = this.BM_PosCookie2Char(0, _x, AdjustCookieCharUIPosGap(4));
				float posY = this.BM_PosCookie2Char(1, _y, AdjustCookieCharUIPosGap(5));
				
				Vector3 target;
				// TransformMissionObject returns the new object and, through target, the point it
				// flies to; BM_CoFlyUIObject then moves it there.
				GameObject goOrange = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out target, 62, m_iIngameMapNum, true, false);
				goOrange.layer = (int)BM_eLayer.UI;
				goOrange.transform.localPosition = new Vector3(posX, posY, 0.0f);
				goOrange.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
				goOrange.transform.localScale = new Vector3 (1, 1, 1);
				Vector3 v = goOrange.transform.localPosition;
				goOrange.transform.localPosition = new Vector3(v.x, v.y, v.z);
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(92, 0.0f, false);
				StartCoroutine(BM_CoFlyUIObject(goOrange, 0, m_iIngameMapNum, 1, 1, 1.0f, target.x, target.y, 0.0f));

				// The source cookie is removed through DieCookie once the flight has started.
				DieCookie(3, _cookie, 1, 0);


				return;
			}

		}

	}


	/// <summary>
	/// Fills the board with starting cookies. It returns early when iCookieSpawn is 0, and
	/// _WaterDropCount is reset even then.
	/// </summary>
	void BM_SettingCreateCookie()
	{
		bool bReBatch = true;
		int iColor;
		int iCookieData;
		int iDen;
		BM_eCookieKind iKind = (BM_eCookieKind)0;

		_WaterDropCount = 0;

		if (m_sGameManager.iCookieSpawn == 0)
			return;

		// Each pass rebuilds the allowed kinds and fills the board. A pass that cannot avoid a
		// starting match clears all cookies and repeats with fresh random picks.
		while (bReBatch) {
			bReBatch = false;

			iColor = 0;
			iDen = 1;
			m_iMaxCookieKind = 0;

			// iCookieSpawn is a decimal mask read from the ones digit up, where a nonzero digit i
			// adds kind i+1. Example: iCookieSpawn 1011 with m_iCookieColorCnt 3 checks digits 1,
			// 1, 0, 1 and yields kinds 1, 2 and 4, so m_iMaxCookieKind becomes 3.
			for (int i = 0; i < m_iCookieColorCnt+1; i++) {	
				m_aiCookieKindData [m_iMaxCookieKind] = (m_sGameManager.iCookieSpawn % (iDen * 10)) / iDen;
				if (m_aiCookieKindData [m_iMaxCookieKind] > 0) {
					m_aiCookieKindData [m_iMaxCookieKind] = i + 1;
					m_iMaxCookieKind++;
				}
				iDen *= 10;
			}

			// iCol walks the first array index (height) and iRow the second (width).
			for (int iCol = 0; iCol < m_iMapSizeH; iCol++) {
				for (int iRow = 0; iRow < m_iMapSizeW; iRow++) {
					if (!BM_IsBlockTile (iCol, iRow)) {
						if (BM_IsBatchCookieTile (iCol, iRow)) {
							iCookieData = m_asTile [iCol, iRow].i5C_123;
							bool bRandomCookie;
							// Codes 0, 995, 996, 997, 998 and MAX_MAPOUTLINE_OP_CNT get a random
							// kind; any other code is placed as given or skipped.
							switch (iCookieData) {
							case 0:
							case 995:
							case 996:
							case 997:
							case 998:
							case MAX_MAPOUTLINE_OP_CNT:
								bRandomCookie = true;
								break;

							default: 
								bRandomCookie = false;
								break;
							}

							if (bRandomCookie) {
								// 웅덩이 초기화 코드
								if(iCookieData == MAX_MAPOUTLINE_OP_CNT)
								{
									PosKey key = new PosKey(iRow, iCol);
									// The key check keeps one gate per position even when a retry
									// pass visits the same tile again, since _WaterDropGate is not
									// cleared here.
									if(!_WaterDropGate.ContainsKey(key))
									{
										_WaterDropGate.Add(key, key);
										
										GameObject WaterDropGate = GameObject.Instantiate(m_agoIngameEffect[116]) ;
										WaterDropGate.transform.parent = MonoSingleton<BM_cUI_Ingame>.Instance.trIngameEvent;
										
										float posX = this.BM_PosCookie2Char(0, iRow, AdjustCookieCharUIPosGap(4));
										float posY = this.BM_PosCookie2Char(1, iCol, AdjustCookieCharUIPosGap(5));
										
										Vector3 pos = new Vector3(posX, posY, 0);	
										WaterDropGate.transform.localPosition = pos;


										// i1W_1 picks the gate's rotation: 2 turns it 180 degrees,
										// 3 to -90, 4 to 90; other values set no rotation.
										switch(m_asTile[iCol, iRow].i1W_1)
										{
											case 2:
												WaterDropGate.transform.localRotation = Quaternion.AngleAxis (180, Vector3.forward);
												break;
											
											case 3:
												WaterDropGate.transform.localRotation = Quaternion.AngleAxis (-90, Vector3.forward);
												break;
											
											case 4:
												WaterDropGate.transform.localRotation = Quaternion.AngleAxis (90, Vector3.forward);
												break;
											
										}
									}
								}
								


								iColor = UnityEngine.Random.Range (0, m_iMaxCookieKind);

								// Codes 995, 996 and 998 offset the kind from the first enum value
								// of a family, while 0, 997 and MAX_MAPOUTLINE_OP_CNT use the
								// plain kind. Example: kind data 2 under code 995 gives
								// eJELLY_COKKIE_GREEN + 1.
								switch (iCookieData) {
								case 995:
									iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eJELLY_COKKIE_GREEN);
									break;

								case 996:
									iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eBBT_COOKIE_CHOCO);
									break;

								case 998:
									iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eDOUGH_COOKIE_START);
									break;

								default:
									iKind = (BM_eCookieKind)m_aiCookieKindData [iColor];
									break;
								}

								BM_CreateCookie (iCol, iRow, iKind);

								// If the new cookie completes a match, the other kinds are tried
								// in order after the random one, wrapping around, by re-skinning
								// the same cookie. Example: with 3 kinds and iColor 1, it tries 2,
								// then 0.
								if (Check_CookieMathching (iCol, iRow, 0, true) > 0) {
									bool	bRet = false;

									for (int loop = 0; loop < m_iMaxCookieKind - 1; loop++) {
										iColor++;
										if (iColor >= m_iMaxCookieKind) {
											iColor = 0;
										}

										switch (iCookieData) {
										case 995:
											iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eJELLY_COKKIE_GREEN);
											break;

										case 996:
											iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eBBT_COOKIE_CHOCO);
											break;

										case 998:
											iKind = (BM_eCookieKind)(m_aiCookieKindData [iColor] - 1 + BM_eCookieKind.eDOUGH_COOKIE_START);
											break;

										default:
											iKind = (BM_eCookieKind)m_aiCookieKindData [iColor];
											break;
										}

										// The existing cookie is updated rather than recreated: it
										// gets sprite m_asprCookies[kind - 1] and both eMyKind and
										// eMyShuffleKind.
										m_acCookie [iCol, iRow].SetSpriteRendererValue();
										m_acCookie [iCol, iRow].sprrdrCookie.sprite = m_asprCookies [(int)iKind - 1];
										m_acCookie [iCol, iRow].eMyKind = iKind;
										m_acCookie [iCol, iRow].eMyShuffleKind = iKind;
										if (Check_CookieMathching (iCol, iRow, 0, true) == 0) {
											bRet = true;
											break;
										} 
									}
									// When no kind avoids a match, this break leaves the row loop;
									// the bReBatch check after it leaves the column loop, and the
									// pass restarts.
									if (bRet == false) {
										bReBatch = true;
										break;
									}
								}

							} else {
								// Fixed codes 1..64 are the kind itself, and a match here also
								// forces a full retry. Code 999 places a rainbow cookie with no
								// match check; other codes create nothing.
								if (iCookieData >= 1 && iCookieData <= 64) {
									BM_CreateCookie (iCol, iRow, (BM_eCookieKind)iCookieData);
									if (Check_CookieMathching (iCol, iRow, 0, true) > 0) {
										bReBatch = true;
										break;
									}
								} else if (iCookieData == 999) {
									BM_CreateCookie (iCol, iRow, BM_eCookieKind.eRAINBOW);
								}
							}
						}
					}

				}

				if (bReBatch) {
					break;
				}
			}
			if (bReBatch) {
				Debug.Log ("BM_SettingCreateCookie() - bReBatch!!!!!!!!");
				BM_RemoveAllCookie ();
			}
		}
	}

	/// <summary>
	/// Returns every board cookie to m_opCookie and clears the pool's items, then drops null or
	/// inactive entries from lMovingCookie.
	/// </summary>
	void BM_RemoveAllCookie()
	{
		for (int iCol=0; iCol < m_iMapSizeH; iCol++ ){
			for (int iRow=0; iRow < m_iMapSizeW; iRow++) {
				if (m_acCookie [iCol, iRow] != null) {
					m_opCookie.OPool_RemoveCookieItem (m_acCookie [iCol, iRow].gameObject);
				}
			}
		}
		m_opCookie.OPool_ClearItem ();

		for (int i = 0; i < lMovingCookie.size; i++) {
			if (lMovingCookie [i] == null || !lMovingCookie [i].gameObject.activeInHierarchy) {
				lMovingCookie.Remove (lMovingCookie [i]);
				// Setting i to -1 restarts the scan at 0 after each removal, so entries shifted
				// down by Remove are not skipped.
				i = -1;
			}
		}
	}

	/// <summary>
	/// Endless coroutine that animates cage-bird tiles on the object layer of the 9x9 window every
	/// 0.1 s.
	/// </summary>
	IEnumerator BM_CoProcess_EscapeCageBird()
	{
		int		iFrmCnt = 0;
		int		iLayer = (int)BM_eBlockLayer.eOBJ ;
		
		while(true)
		{
			iFrmCnt ++;
			// The counter wraps back to 0 long before it could exceed int range.
			if(iFrmCnt > 199999999 ){
				iFrmCnt = 0;
			}

			for (int iCol=m_iStartTile2; iCol < m_iStartTile2+9; iCol++) {
				for (int iRow = m_iStartTile1; iRow < m_iStartTile1 + 9; iRow++) {
					//Cage Bird-------------
					if (m_asTile [iCol, iRow].i2M_123 == (int)EBubbleExData.eCageBird) {
						// Tiles whose object sprite is null are left alone, so a cleared cage is
						// not drawn again.
						if(m_asBlockObj[iCol,iRow].asprrdrLayer[iLayer].sprite != null ){
							// Only ticks 0, 2, 3 and 5 of each 6-tick cycle change the sprite, and
							// ticks 1 and 4 keep the previous one. So sprites 269 and 271 show for
							// 0.2 s each and 270 and 272 for 0.1 s each, a 0.6 s loop.
							switch(iFrmCnt%6){
							
							case 0:
								BM_SetBlockImg(iCol,iRow,iLayer,m_asprBlocks[269]);
								break;
							case 2:
								BM_SetBlockImg(iCol,iRow,iLayer,m_asprBlocks[270]);
								break;
							case 3:
								BM_SetBlockImg(iCol,iRow,iLayer,m_asprBlocks[271]);
								break;
							case 5:
								BM_SetBlockImg(iCol,iRow,iLayer,m_asprBlocks[272]);
								break;
							}
						}
					}  
				}
			}

			yield return new WaitForSeconds(0.1f); 
		}
	}


	
	/// <summary>
	/// Endless coroutine that flips the upper layer of each choco-bomb tile in the 9x9 window
	/// between sprites 9 and 104 every 0.02 s.
	/// </summary>
	IEnumerator	BM_CoBoomAni()
	{
		int iLayer = (int)BM_eBlockLayer.eUPPER;

		while (true) {
			
			for (int iCol=m_iStartTile2; iCol < m_iStartTile2+9; iCol++) {
				for (int iRow = m_iStartTile1; iRow < m_iStartTile1 + 9; iRow++) {

					if (m_asTile [iCol, iRow].i4B_123 == (int)EBubbleExData.eChocoBomb) {
						// Any sprite other than index 9, null included, is replaced with 9, so
						// after the first tick the two always alternate.
						if (m_asBlockObj [iCol, iRow].asprrdrLayer [iLayer].sprite == m_asprBlocks [9]) {
							BM_SetBlockImg (iCol, iRow, iLayer, m_asprBlocks [104]);
						} else {
							BM_SetBlockImg (iCol, iRow, iLayer, m_asprBlocks [9]);
						}
					} 
				}
			}

			yield return new WaitForSeconds (0.02f); 
		}
	}


	/// <summary>
	/// Copies each listed field of asSrcTile into m_asTile[iOffsetY, iOffsetX], where the first
	/// index is the Y offset. Fields are assigned directly on the array element, so the board entry
	/// itself changes.
	/// </summary>
	void BM_CopyTile(_sTileInfo asSrcTile, int iOffsetY, int iOffsetX)
	{
		m_asTile [iOffsetY, iOffsetX].i1W_1 = asSrcTile.i1W_1;
		m_asTile [iOffsetY, iOffsetX].i1W_2 = asSrcTile.i1W_2;
		m_asTile [iOffsetY, iOffsetX].i1W_34 = asSrcTile.i1W_34;
		m_asTile [iOffsetY, iOffsetX].i1W_5 = asSrcTile.i1W_5;
		m_asTile [iOffsetY, iOffsetX].i1W_6 = asSrcTile.i1W_6;
		m_asTile [iOffsetY, iOffsetX].i1W_7 = asSrcTile.i1W_7;
		m_asTile [iOffsetY, iOffsetX].i1W_8 = asSrcTile.i1W_8;

		m_asTile [iOffsetY, iOffsetX].i2M_123 = asSrcTile.i2M_123;
		m_asTile [iOffsetY, iOffsetX].i2M_4 = asSrcTile.i2M_4;
		m_asTile [iOffsetY, iOffsetX].i2M_5 = asSrcTile.i2M_5;
		m_asTile [iOffsetY, iOffsetX].i2M_6 = asSrcTile.i2M_6;
		m_asTile [iOffsetY, iOffsetX].i2M_7 = asSrcTile.i2M_7;
		m_asTile [iOffsetY, iOffsetX].i2M_8 = asSrcTile.i2M_8;

		m_asTile [iOffsetY, iOffsetX].i3K_1 = asSrcTile.i3K_1;
		m_asTile [iOffsetY, iOffsetX].i3K_2 = asSrcTile.i3K_2;
		m_asTile [iOffsetY, iOffsetX].i3K_3 = asSrcTile.i3K_3;
		m_asTile [iOffsetY, iOffsetX].i3K_4 = asSrcTile.i3K_4;
		m_asTile [iOffsetY, iOffsetX].i3K_5 = asSrcTile.i3K_5;
		m_asTile [iOffsetY, iOffsetX].i3K_6 = asSrcTile.i3K_6;
		m_asTile [iOffsetY, iOffsetX].i3K_7 = asSrcTile.i3K_7;
		m_asTile [iOffsetY, iOffsetX].i3K_8 = asSrcTile.i3K_8;

		m_asTile [iOffsetY, iOffsetX].i4B_123 = asSrcTile.i4B_123;
		m_asTile [iOffsetY, iOffsetX].i4B_45 = asSrcTile.i4B_45;
		m_asTile [iOffsetY, iOffsetX].i4B_6 = asSrcTile.i4B_6;
		m_asTile [iOffsetY, iOffsetX].i4B_7 = asSrcTile.i4B_7;
		m_asTile [iOffsetY, iOffsetX].i4B_8 = asSrcTile.i4B_8;

		m_asTile [iOffsetY, iOffsetX].i5C_123 = asSrcTile.i5C_123;
		m_asTile [iOffsetY, iOffsetX].i5C_45 = asSrcTile.i5C_45;
		m_asTile [iOffsetY, iOffsetX].i5C_6 = asSrcTile.i5C_6;
		m_asTile [iOffsetY, iOffsetX].i5C_7 = asSrcTile.i5C_7;
		m_asTile [iOffsetY, iOffsetX].i5C_8 = asSrcTile.i5C_8;

		m_asTile [iOffsetY, iOffsetX].i6B_123 = asSrcTile.i6B_123;
		m_asTile [iOffsetY, iOffsetX].i6B_45 = asSrcTile.i6B_45;
		m_asTile [iOffsetY, iOffsetX].i6B_6 = asSrcTile.i6B_6;
		m_asTile [iOffsetY, iOffsetX].i6B_7 = asSrcTile.i6B_7;
		m_asTile [iOffsetY, iOffsetX].i6B_8 = asSrcTile.i6B_8;

		m_asTile [iOffsetY, iOffsetX].i7E_1 = asSrcTile.i7E_1;
		m_asTile [iOffsetY, iOffsetX].i7E_2 = asSrcTile.i7E_2;
		m_asTile [iOffsetY, iOffsetX].i7E_3 = asSrcTile.i7E_3;
		m_asTile [iOffsetY, iOffsetX].i7E_4 = asSrcTile.i7E_4;
		m_asTile [iOffsetY, iOffsetX].i7E_5 = asSrcTile.i7E_5;
		m_asTile [iOffsetY, iOffsetX].i7E_6 = asSrcTile.i7E_6;
		m_asTile [iOffsetY, iOffsetX].i7E_7 = asSrcTile.i7E_7;
		m_asTile [iOffsetY, iOffsetX].i7E_8 = asSrcTile.i7E_8;

		m_asTile [iOffsetY, iOffsetX].iD0_1 = asSrcTile.iD0_1;
		m_asTile [iOffsetY, iOffsetX].iD0_2 = asSrcTile.iD0_2;
		m_asTile [iOffsetY, iOffsetX].iD0_3 = asSrcTile.iD0_3;
		m_asTile [iOffsetY, iOffsetX].iD0_4 = asSrcTile.iD0_4;
		m_asTile [iOffsetY, iOffsetX].iD0_5 = asSrcTile.iD0_5;
		m_asTile [iOffsetY, iOffsetX].iD0_6 = asSrcTile.iD0_6;
		m_asTile [iOffsetY, iOffsetX].iD0_78 = asSrcTile.iD0_78;

		m_asTile [iOffsetY, iOffsetX].iD1_1 = asSrcTile.iD1_1;
		m_asTile [iOffsetY, iOffsetX].iD1_2 = asSrcTile.iD1_2;
		m_asTile [iOffsetY, iOffsetX].iD1_34 = asSrcTile.iD1_34;
		m_asTile [iOffsetY, iOffsetX].iD1_56 = asSrcTile.iD1_56;
		m_asTile [iOffsetY, iOffsetX].iD1_78 = asSrcTile.iD1_78;

		m_asTile [iOffsetY, iOffsetX].iD2_12 = asSrcTile.iD2_12;
		m_asTile [iOffsetY, iOffsetX].iD2_34 = asSrcTile.iD2_34;
		m_asTile [iOffsetY, iOffsetX].iD2_56 = asSrcTile.iD2_56;
		m_asTile [iOffsetY, iOffsetX].iD2_78 = asSrcTile.iD2_78;

		m_asTile [iOffsetY, iOffsetX].iD3_12 = asSrcTile.iD3_12;
		m_asTile [iOffsetY, iOffsetX].iD3_34 = asSrcTile.iD3_34;
		m_asTile [iOffsetY, iOffsetX].iD3_56 = asSrcTile.iD3_56;
		m_asTile [iOffsetY, iOffsetX].iD3_7 = asSrcTile.iD3_7;
		m_asTile [iOffsetY, iOffsetX].iD3_8 = asSrcTile.iD3_8;

		m_asTile [iOffsetY, iOffsetX].iD4_12 = asSrcTile.iD4_12;
		m_asTile [iOffsetY, iOffsetX].iD4_34 = asSrcTile.iD4_34;
		m_asTile [iOffsetY, iOffsetX].iD4_56 = asSrcTile.iD4_56;
		m_asTile [iOffsetY, iOffsetX].iD4_7 = asSrcTile.iD4_7;
		m_asTile [iOffsetY, iOffsetX].iD4_8 = asSrcTile.iD4_8;

		m_asTile [iOffsetY, iOffsetX].iD5_12 = asSrcTile.iD5_12;
		m_asTile [iOffsetY, iOffsetX].iD5_34 = asSrcTile.iD5_34;
		m_asTile [iOffsetY, iOffsetX].iD5_56 = asSrcTile.iD5_56;
		m_asTile [iOffsetY, iOffsetX].iD5_7 = asSrcTile.iD5_7;
		m_asTile [iOffsetY, iOffsetX].iD5_8 = asSrcTile.iD5_8;
	}

	/// <summary>
	/// Data flows from the second argument into the first, which is passed by ref, so the caller's
	/// variable given as asSrcTile is overwritten with the values of asDestTile.
	/// </summary>
	void BM_CopyTile2(ref _sTileInfo asSrcTile, _sTileInfo asDestTile)
	{
		asSrcTile.i1W_1 = asDestTile.i1W_1;
		asSrcTile.i1W_2 = asDestTile.i1W_2;
		asSrcTile.i1W_34 = asDestTile.i1W_34;
		asSrcTile.i1W_5 = asDestTile.i1W_5;
		asSrcTile.i1W_6 = asDestTile.i1W_6;
		asSrcTile.i1W_7 = asDestTile.i1W_7;
		asSrcTile.i1W_8 = asDestTile.i1W_8;

		asSrcTile.i2M_123 = asDestTile.i2M_123;
		asSrcTile.i2M_4 = asDestTile.i2M_4;
		asSrcTile.i2M_5 = asDestTile.i2M_5;
		asSrcTile.i2M_6 = asDestTile.i2M_6;
		asSrcTile.i2M_7 = asDestTile.i2M_7;
		asSrcTile.i2M_8 = asDestTile.i2M_8;

		asSrcTile.i3K_1 = asDestTile.i3K_1;
		asSrcTile.i3K_2 = asDestTile.i3K_2;
		asSrcTile.i3K_3 = asDestTile.i3K_3;
		asSrcTile.i3K_4 = asDestTile.i3K_4;
		asSrcTile.i3K_5 = asDestTile.i3K_5;
		asSrcTile.i3K_6 = asDestTile.i3K_6;
		asSrcTile.i3K_7 = asDestTile.i3K_7;
		asSrcTile.i3K_8 = asDestTile.i3K_8;

		asSrcTile.i4B_123 = asDestTile.i4B_123;
		asSrcTile.i4B_45 = asDestTile.i4B_45;
		asSrcTile.i4B_6 = asDestTile.i4B_6;
		asSrcTile.i4B_7 = asDestTile.i4B_7;
		asSrcTile.i4B_8 = asDestTile.i4B_8;

		asSrcTile.i5C_123 = asDestTile.i5C_123;
		asSrcTile.i5C_45 = asDestTile.i5C_45;
		asSrcTile.i5C_6 = asDestTile.i5C_6;
		asSrcTile.i5C_7 = asDestTile.i5C_7;
		asSrcTile.i5C_8 = asDestTile.i5C_8;

		asSrcTile.i6B_123 = asDestTile.i6B_123;
		asSrcTile.i6B_45 = asDestTile.i6B_45;
		asSrcTile.i6B_6 = asDestTile.i6B_6;
		asSrcTile.i6B_7 = asDestTile.i6B_7;
		asSrcTile.i6B_8 = asDestTile.i6B_8;

		asSrcTile.i7E_1 = asDestTile.i7E_1;
		asSrcTile.i7E_2 = asDestTile.i7E_2;
		asSrcTile.i7E_3 = asDestTile.i7E_3;
		asSrcTile.i7E_4 = asDestTile.i7E_4;
		asSrcTile.i7E_5 = asDestTile.i7E_5;
		asSrcTile.i7E_6 = asDestTile.i7E_6;
		asSrcTile.i7E_7 = asDestTile.i7E_7;
		asSrcTile.i7E_8 = asDestTile.i7E_8;

		asSrcTile.iD0_1 = asDestTile.iD0_1;
		asSrcTile.iD0_2 = asDestTile.iD0_2;
		asSrcTile.iD0_3 = asDestTile.iD0_3;
		asSrcTile.iD0_4 = asDestTile.iD0_4;
		asSrcTile.iD0_5 = asDestTile.iD0_5;
		asSrcTile.iD0_6 = asDestTile.iD0_6;
		asSrcTile.iD0_78 = asDestTile.iD0_78;

		asSrcTile.iD1_1 = asDestTile.iD1_1;
		asSrcTile.iD1_2 = asDestTile.iD1_2;
		asSrcTile.iD1_34 = asDestTile.iD1_34;
		asSrcTile.iD1_56 = asDestTile.iD1_56;
		asSrcTile.iD1_78 = asDestTile.iD1_78;

		asSrcTile.iD2_12 = asDestTile.iD2_12;
		asSrcTile.iD2_34 = asDestTile.iD2_34;
		asSrcTile.iD2_56 = asDestTile.iD2_56;
		asSrcTile.iD2_78 = asDestTile.iD2_78;

		asSrcTile.iD3_12 = asDestTile.iD3_12;
		asSrcTile.iD3_34 = asDestTile.iD3_34;
		asSrcTile.iD3_56 = asDestTile.iD3_56;
		asSrcTile.iD3_7 = asDestTile.iD3_7;
		asSrcTile.iD3_8 = asDestTile.iD3_8;

		asSrcTile.iD4_12 = asDestTile.iD4_12;
		asSrcTile.iD4_34 = asDestTile.iD4_34;
		asSrcTile.iD4_56 = asDestTile.iD4_56;
		asSrcTile.iD4_7 = asDestTile.iD4_7;
		asSrcTile.iD4_8 = asDestTile.iD4_8;

		asSrcTile.iD5_12 = asDestTile.iD5_12;
		asSrcTile.iD5_34 = asDestTile.iD5_34;
		asSrcTile.iD5_56 = asDestTile.iD5_56;
		asSrcTile.iD5_7 = asDestTile.iD5_7;
		asSrcTile.iD5_8 = asDestTile.iD5_8;

	}

}
