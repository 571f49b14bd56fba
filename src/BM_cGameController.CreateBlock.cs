/*
 * Removes cookies from the board and places tile blocks on grid cells, sharing the cookie grid
 * m_acCookie, the tile data m_asTile and the sprite layers m_asBlockObj. DieCookie first lets a
 * layer-3 tile block take the hit, then tries special matching, and only then strips layers 1 and
 * 0, plays effects, adds score and returns the cookie to the pool, either at once or after a short
 * delay. BM_CheckCreateTileBlock answers whether a kind of block may go on a cell, and
 * BM_CreateTileBlock writes the tile value and sets up the matching sprite layer. Mirror blocks
 * are also queued in m_lMirrorInfo, which the mirror coroutine processes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public partial class BM_cGameController : MonoSingleton<BM_cGameController> 
{
	/// <summary>
	/// iType picks the path: only 1 tries special matching; 1, 2 and 3 spawn crumbs and fade the
	/// cookie; 1 and 3 return it to the pool after 0.1 s, and any other value returns it at once.
	/// </summary>
	public void DieCookie(int iType, BM_cCookie cSelCookie, int iEftype = 1, int iDieHow = 0)
	{
        if (cSelCookie == null)
        {
            Debug.Log("DieCookie!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            return;
        }
		// The water-drop count is lowered before the tile-block check, so it drops even when a
		// block absorbs the hit and the cookie survives.
		BM_eCookieColor iColor = GetCookieColor(cSelCookie.eMyKind);
		if (cSelCookie.eMyKind == BM_eCookieKind.WATERDROP)
		{
			iColor = BM_eCookieColor.eCOOKIE_BLUE;
			_WaterDropCount = _WaterDropCount - 1;
		}

		int iChecker = 0;

		int iStype = GetCookieSpecialType(cSelCookie.eMyKind);

		// When a layer-3 block on this cell is removed, the cookie lives: its matching state and
		// showtime flag are reset and its rainbow effects destroyed, and the method returns before
		// any scoring.
		if (BM_RemoveTileBlock(3, cSelCookie.iRow, cSelCookie.iCol, iDieHow))
		{
			cSelCookie.BM_OcilScale(false);
			cSelCookie.iMatching = 2;
			cSelCookie.bShowtime = false;
			if(cSelCookie.goRainbowHit != null)
				Destroy(cSelCookie.goRainbowHit);
			if (cSelCookie.goRainbowEf != null)
				Destroy(cSelCookie.goRainbowEf);
			return;
		}
		else if (iType == 1 && CheckDieCookieSpecialMatching(cSelCookie, true))
		{
			// The special-match effect coroutine takes over this cookie, so scoring and pool
			// removal are skipped here.
			StartCoroutine(BM_CoStartInGameEf(14, cSelCookie, -1, -1));
			return;
		}

		BM_RemoveTileBlock(1, cSelCookie.iRow, cSelCookie.iCol, iDieHow);
		BM_RemoveTileBlock(0, cSelCookie.iRow, cSelCookie.iCol, iDieHow);

		if (iType == 1 || iType == 2 || iType == 3)
		{
			// Only kinds below 64 spawn crumbs, but the fade below runs for every kind.
			if ((int)cSelCookie.eMyKind < 64)
			{
				EffectCrumbs cCru = EffectCrumbs._POOL.Create();
				cCru.Open((int)iColor);
				// Grid to local position: column 3, row 2 gives (3 * TILE_SIZE, -2 * TILE_SIZE),
				// with rows growing downward.
				cCru.transform.localPosition = new Vector3(((float)cSelCookie.iCol * TILE_SIZE), (-(float)cSelCookie.iRow * TILE_SIZE), 0);
			}
			StartCoroutine(cSelCookie.BM_ChangeColor(new Color(1, 1, 1, 0), 0.001f));
		}

		if (cSelCookie.iScoreBouns>0)
		{
			// Points scale with the auto-match count and the cookie's bonus: count 2 and bonus 3
			// give six times SCORE_COOKIE_MATCHING, and a count of 0 gives nothing.
			BM_SetPlayScore(SCORE_COOKIE_MATCHING * m_iAutoMatchingCnt * cSelCookie.iScoreBouns);
		}
		CharGageUp(cSelCookie);
		BM_BossCharGetDamage(cSelCookie);
		cSelCookie.bDying = true;
		
		if (iType == 1 || iType == 3)
		{
			
			// The 0.1 s wait lets the fade begin before the object goes back to the pool.
			StartCoroutine(BM_coDieCookieWaitTime(cSelCookie, 0.1f));
		}
		else
		{
			m_opCookie.OPool_RemoveCookieItem(cSelCookie.gameObject);
		}
    }

	/// <summary>
	/// Clears a cookie's rainbow effect objects and resets a positive showtime list index to 0; a
	/// negative index is left as is.
	/// </summary>
	public void BM_CheckShowtimeIdxCookie(GameObject gameObject)
	{
		BM_cCookie cCookie = gameObject.GetComponent<BM_cCookie>();
		if (cCookie.goRainbowHit != null)
			Destroy(cCookie.goRainbowHit);
		if (cCookie.goRainbowEf != null)
			Destroy(cCookie.goRainbowEf);
		if (cCookie.m_iShowListIdx>0)
		{
			cCookie.m_iShowListIdx = 0;
		}
	}

	/// <summary>
	/// Waits only for a positive time; the null check after the wait also holds for a Unity object
	/// destroyed in the meantime.
	/// </summary>
	public IEnumerator BM_coDieCookieWaitTime(BM_cCookie cSelCookie, float fTime)
	{
		if (fTime > 0f)
		{
			yield return new WaitForSeconds(fTime);
		}
		if (cSelCookie == null) yield break;
		m_opCookie.OPool_RemoveCookieItem(cSelCookie.gameObject);
	}

	/// <summary>
	/// Searches only the 9x9 window starting at row m_iStartTile2 and column m_iStartTile1,
	/// emptying the grid slot that holds this object and dropping it from lMovingCookie.
	/// </summary>
	public void BM_CheckDieArrayCookie(GameObject gameObject)
	{
		for (int i = m_iStartTile2; i < m_iStartTile2 + 9; i++)
		{
			for (int j = m_iStartTile1; j < m_iStartTile1 + 9; j++)
			{
				if (m_acCookie[i, j] && m_acCookie[i, j].gameObject == gameObject)
				{
					m_acCookie[i, j] = null;
					for (int k = 0; k < lMovingCookie.size; k++)
					{
						if (lMovingCookie[k] != null && lMovingCookie[k].gameObject == gameObject)
						{
							lMovingCookie.Remove(lMovingCookie[k]);
							// After a removal the index is reset, so the shortened list is scanned
							// again.
							k = 0;
						}
					}
				}
			}
		}

		// Set whether or not the object was found in the window.
		_CheckBlock = true;
	}

	/// <summary>
	/// In level-balance test mode the points also go into the per-map and clear totals before the
	/// game score is raised and the gauge is refreshed.
	/// </summary>
	public void BM_SetPlayScore(int iScore)
	{
		if (MonoSingleton<BM_cAppController>.Instance.m_bTestLvBlc)
		{
			MonoSingleton<BM_cAppController>.Instance.m_aiTestLvBlcMapScore[this.m_iIngameMapNum] += iScore;
			MonoSingleton<BM_cAppController>.Instance.m_iTestLvBlcClearScore += iScore;
		}
		this.m_iGameScore += iScore;
		MonoSingleton<BM_cUI_Ingame>.Instance.BM_FillGage(-1f, 0f);
	}

	/// <summary>
	/// Only iType 2 acts: after the optional delay it removes the layer-2 block, and only if there
	/// was none does it remove layer 0.
	/// </summary>
	public IEnumerator ShowtimeRemoveBlock(int iType, int iMvIdx2, int iMvIdx1, float fTime)
	{
		if (fTime > 0f)
		{
			yield return new WaitForSeconds(fTime);
		}
		if (iType == 2)
		{
			if (!BM_RemoveTileBlock(2, iMvIdx2, iMvIdx1, 0))
			{
				BM_RemoveTileBlock(0, iMvIdx2, iMvIdx1, 0);
			}
		}
	}

	/// <summary>
	/// Indexes the arrays directly, so coordinates must already be in range. A blocked tile rejects
	/// every kind unless its i1W_5 is 1.
	/// </summary>
	private bool BM_CheckCreateTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iValue)
	{
		_sTileInfo cTile = m_asTile[nSelIdx2, nSelIdx1];
		if (cTile.i1W_5 != 1 && BM_IsBlockTile(nSelIdx2, nSelIdx1))
		{
			return false;
		}
		switch (iKind)
		{
			case 0:
				if (cTile.i6B_123 == 0)
				{
					return true;
				}
				else
				{
					break;
				}
			case 1:
				if (m_acCookie[nSelIdx2, nSelIdx1] != null && cTile.i6B_123 == 0)
				{
					return true;
				}
				break;
			case 2:
				// Values 11 to 16 reject kind 2 even on a cell where cookies can be placed.
				if (cTile.i6B_123 >= 11 && cTile.i6B_123 <= 16)
				{
					return false;
				}
				else if (BM_IsBatchCookieTile(nSelIdx2, nSelIdx1))
				{
					return true;
				}
				else
				{
					break;
				}
			case 3:
				if (cTile.i4B_123 < 4)
				{
					return true;
				}
				else
				{
					break;
				}
			case 4:
				if (cTile.i4B_123 == 0 && cTile.i6B_123 == 0)
				{
					return true;
				}
				break;
			case 5:
				if (m_acCookie[nSelIdx2, nSelIdx1] != null)
				{
					// Kind 5 accepts an empty layer or 11 to 15, so 16 is refused.
					if (cTile.i6B_123 == 0 || (11 <= cTile.i6B_123 && cTile.i6B_123 < 16))
					{
						return true;
					}
				}
				break;
			case 6:
				if (cTile.i6B_123 == 0)
				{
					return true;
				}
				break;
		}
		return false;
	}

	/// <summary>
	/// Returns true only when it wrote something; out-of-range coordinates and kind 2 return false.
	/// Each placement sets the tile value and sprite, resets the layer transform, removes milk and
	/// shows layer 4.
	/// </summary>
	public bool BM_CreateTileBlock(int iKind, int nSelIdx2, int nSelIdx1, int iValue, bool bSnd = true)
	{
		int iSprNum = 0;
		int nLayer = 0;
		int iColorTile = 0;
		Transform tBlockPos;
		bool bCreate = false;
		if (nSelIdx1 < 0 || nSelIdx1 >= this.m_iMapSizeW)
		{
			return bCreate;
		}
		if (nSelIdx2 < 0 || nSelIdx2 >= this.m_iMapSizeH)
		{
			return bCreate;
		}
		switch (iKind)
		{
			case 0:
				if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
				{
					bCreate = true;
					// The stored value is iValue + 1 and the sprite is 26 + iValue: iValue 2 gives
					// 3 and sprite 28.
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = iValue + 1;
					nLayer = 3;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					iSprNum = 26 + iValue;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[iSprNum]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					// Sorting is base + row * 50 + column + 15000, so row 2, column 3 gives base +
					// 15103 and lower rows draw above higher ones.
					this.m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[nLayer].sortingOrder = BLOCK_SORTINGORDER_S + nSelIdx2 * 50 + nSelIdx1 + 15000;
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(83);
					nLayer = 4;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					tBlockPos.gameObject.SetActive (true);
				}
				break;
			case 1:
				if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
				{
					bCreate = true;
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 6;
					nLayer = 3;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[31]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					this.m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[nLayer].sortingOrder = BLOCK_SORTINGORDER_S + nSelIdx2 * 50 + nSelIdx1 + 15000;
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(84, 0f, false);
					nLayer = 4;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					tBlockPos.gameObject.SetActive(true);
				}
				break;
			case 2:
				break;
			case 3:
				// Placed only while the value is under 3, and iValue replaces it; iValue outside 1
				// to 3 leaves sprite 0 and no y offset.
				if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 < 3)
				{
					int iYcord = 0;
					bCreate = true;
					m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;
					nLayer = 2;
					switch (m_asTile[nSelIdx2, nSelIdx1].i4B_123)
					{
						case 1:
							{
								iSprNum = 1;
								iYcord = -3;
							}
							break;
						case 2:
							iSprNum = 2;
							iYcord = -3;
							break;
						case 3:
							iSprNum = 3;
							iYcord = -3;
							break;
					}
					tBlockPos = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[iSprNum]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE + iYcord, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					if (bSnd)
					{
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(99);
					}
					nLayer = 4;
					tBlockPos = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					tBlockPos.gameObject.SetActive(true);
				}
				break;
			case 4:
				if (m_asTile[nSelIdx2, nSelIdx1].i4B_123 == 0)
				{
					nLayer = 2;
					bCreate = true;
					// Colour tiles come in pairs: iValue 2 gives 13, and Random.Range(0, 100) > 50
					// (49 of 100 results) makes it 14. The sprite is always the value minus 1.
					iColorTile = 11 + (iValue - 1) * 2;
					if (UnityEngine.Random.Range(0, 100) > 50)
					{
						iColorTile++;
					}
					m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iColorTile;
					switch (iColorTile)
					{
						case 11:
							{
								iSprNum = 10;
							}
							break;
						case 12:
							iSprNum = 11;
							break;
						case 13:
							iSprNum = 12;
							break;
						case 14:
							iSprNum = 13;
							break;
						case 15:
							iSprNum = 14;
							break;
						case 16:
							iSprNum = 15;
							break;
					}
					tBlockPos = m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[iSprNum]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(99);
					BM_Add2MirrorInfo(nSelIdx2, nSelIdx1);
					// The coroutine starts only when this entry is the first in the list.
					if (m_lMirrorInfo.Count == 1)
					{
						StartCoroutine(BM_CoProcess_Mirror());
					}
				}
				break;
			case 5:
				if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
				{
					bCreate = true;
					// iValue 1 stores 11 and uses sprite 186; each step of iValue moves both by
					// one.
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 11 + iValue - 1;
					nLayer = 3;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					iSprNum = 186 + iValue - 1;
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[iSprNum]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					this.m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[nLayer].sortingOrder = BLOCK_SORTINGORDER_S + nSelIdx2 * 50 + nSelIdx1 + 15000;
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					nLayer = 4;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					tBlockPos.gameObject.SetActive(true);
				}
				break;
			case 6:
				if (m_asTile[nSelIdx2, nSelIdx1].i6B_123 == 0)
				{
					bCreate = true;
					m_asTile[nSelIdx2, nSelIdx1].i6B_123 = 7;
					nLayer = 3;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[32]);
					tBlockPos.localScale = new Vector3(1f, 1f, 1f);
					tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
					tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					this.m_asBlockObj[nSelIdx2, nSelIdx1].asprrdrLayer[nLayer].sortingOrder = BLOCK_SORTINGORDER_S + nSelIdx2 * 50 + nSelIdx1 + 15000;
					BM_RemoveMilk(nSelIdx2, nSelIdx1);
					MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(84);
					nLayer = 4;
					tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
					tBlockPos.gameObject.SetActive(true);
				}
				break;
			// Kind 7 needs no free cell: it returns any cookie to the pool, then calls removal on
			// layers 0, 2 and 3 until each reports nothing left, and then overwrites the value.
			case 7:
				if (m_acCookie[nSelIdx2, nSelIdx1] != null)
				{
					m_opCookie.OPool_RemoveCookieItem(m_acCookie[nSelIdx2, nSelIdx1].gameObject);
				}
				for(;;)
				{
					if (!BM_RemoveTileBlock(0, nSelIdx2, nSelIdx1, 0)) break;
				}
				for (; ; )
				{
					if (!BM_RemoveTileBlock(2, nSelIdx2, nSelIdx1, 0)) break;
				}
				for (; ; )
				{
					if (!BM_RemoveTileBlock(3, nSelIdx2, nSelIdx1, 0)) break;
				}
				bCreate = true;
				m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;
				nLayer = 2;
				iSprNum = 277;
				tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
				BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[iSprNum]);
				tBlockPos.localScale = new Vector3(1f, 1f, 1f);
				tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
				tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				BM_RemoveMilk(nSelIdx2, nSelIdx1);
				nLayer = 4;
				tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
				tBlockPos.gameObject.SetActive(true);
				break;
			// Kind 8 writes with no check and no clearing, so it always succeeds for an in-range
			// cell.
			case 8:
				bCreate = true;
				m_asTile[nSelIdx2, nSelIdx1].i4B_123 = iValue;
				nLayer = 2;
				tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
				BM_SetBlockImg(nSelIdx2, nSelIdx1, nLayer, m_asprBlocks[278]);
				tBlockPos.localScale = new Vector3(1f, 1f, 1f);
				tBlockPos.localPosition = new Vector3(nSelIdx1 * TILE_SIZE, -nSelIdx2 * TILE_SIZE, 0f);
				tBlockPos.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				BM_RemoveMilk(nSelIdx2, nSelIdx1);
				nLayer = 4;
				tBlockPos = this.m_asBlockObj[nSelIdx2, nSelIdx1].atrLayer[nLayer];
				tBlockPos.gameObject.SetActive(true);
				break;
		}
		return bCreate;
	}

	/// <summary>
	/// Reads the tile value already written by BM_CreateTileBlock, so it has to run after that
	/// write. Odd offsets from 11 (12, 14, 16) set direction 1, and even ones set 0.
	/// </summary>
	private void BM_Add2MirrorInfo(int nSelIdx2, int nSelIdx1)
	{
		_sTileInfo cTile = m_asTile[nSelIdx2, nSelIdx1];
		BM_cGameController._sMirrorInfo tMirror = default(BM_cGameController._sMirrorInfo);
		tMirror.iPosx = nSelIdx1;
		tMirror.iPosy = nSelIdx2;
		tMirror.iMirrorAniCnt = 0;
		tMirror.iMirrorAniType = 0;
		tMirror.iMirrorProcCnt = 0;
		tMirror.goMirrorActiveEf = null;
		tMirror.bMirrorLive = true;
		if ((cTile.i4B_123 - 11) % 2 == 0)
		{
			tMirror.iMirrorDir = 0;
		}
		else
		{
			tMirror.iMirrorDir = 1;
		}
		tMirror.lMirrorData = new System.Collections.Generic.List<BM_cGameController._sMirrorData>();
		m_lMirrorInfo.Add(tMirror);
	}
}
