/*
 * Animates milk spreading over the board as a circle that grows each frame from a base tile, and
 * handles the tile effects that milk and other moves can set off. BM_CoSpreadMilk fills one tile
 * and, each time the circle reaches one of that tile's edges, calls BM_SpreadMilk. BM_SpreadMilk
 * checks the neighbour, copies the milk value into its i3K_1 and starts a new spread object
 * through BM_CreateSpreadMilkObj, so the spread moves outward tile by tile. These methods share
 * m_asTile, m_aiCheckSpreadMilk (per-layer tile states), m_asMilkEf (edge flags and effect
 * sprites) and m_lSpreadMilk. The other methods react to a tile's values: bombs, arrows, keys,
 * volcano ash, ducks, and a check for duplicate cookie hint pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Fills tile (y, x) with a circle centred on tile (BaseY, BaseX). It starts at radius
	/// fPreSpeed in tile units and grows by 0.15 * 30 = 4.5 tile units per second, so about 0.075
	/// per frame at 60 fps. iDir is the direction the spread arrived from, with 0 for the origin
	/// tile. iTempIdx selects the layer used in m_asMilkEf and m_aiCheckSpreadMilk.
	/// </summary>
	public IEnumerator BM_CoSpreadMilk(GameObject goMilk, int y, int x, int BaseY, int BaseX, int iDir, int iTempIdx, float fPreSpeed)
	{
		float FRADIUS_1 = Mathf.Sqrt(2.5f); // radius to inside tile size
		float FRADIUS_2 = Mathf.Sqrt(4.5f); // radius to outside tile size
		float fMaxRadius = 0f;
		float fCurRadius = 0f;
		float fSpeed = 0.15f;

		float fCheck_2 = FRADIUS_1;

		int i = 0;

		// Index relative to the visible window, shifted by one: when x = m_iStartTile1 - 1 the
		// index is 0.
		int iTempIdxX = x + 1 - this.m_iStartTile1;
		int iTempIdxY = y + 1 - this.m_iStartTile2;

		int iGapX = x - BaseX;
		int iGapY = y - BaseY;
		// Shader centre in tile units, relative to this tile. If the base tile is two columns to
		// the left (iGapX = -2), fCenX = 2.5. The Y sign differs from X because rows go down while
		// local y is negative.
		float fCenX = 0.5f - (float)iGapX;
		float fCenY = 0.5f + (float)iGapY;

		// The tile's rectangle in local space is offset 37 units left and down from its anchor at
		// (x * TILE_SIZE, -y * TILE_SIZE).
		float fX = (float)x * TILE_SIZE - 37f; // left
		float fY = -(float)y * TILE_SIZE - 37f; // bottom

		float fW = TILE_SIZE; // width
		float fH = TILE_SIZE; // height

		float fcX = (float)BaseX * TILE_SIZE;
		float fcY = -(float)BaseY * TILE_SIZE;

		fCurRadius = fPreSpeed;
		// On the origin tile the fill ends at sqrt(0.5) ≈ 0.707 tiles, half the unit diagonal. On
		// other tiles it ends at the radius that BM_RadiusOverlapCircleRect mode 1 gives for the
		// rectangle, converted to tile units.
		if (iGapX == 0 && iGapY == 0)
		{
			fMaxRadius = Mathf.Sqrt(0.5f);
		}
		else
		{
			fMaxRadius = BM_RadiusOverlapCircleRect(1, fX, fY, fcX, fcY); // radius to outside tile size
			fMaxRadius /= TILE_SIZE;
		}

		// Renderer.material gives this renderer its own material instance, so these shader values
		// affect only this milk object.
		Material mtrCookie = goMilk.GetComponent<Renderer>().material;
		mtrCookie.SetFloat("_CenX", fCenX);
		mtrCookie.SetFloat("_CenY", fCenY);

		_sSpreadMilkEf sSpreadMilkEf = this.m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx];

		float fMinDegree = 0f;
		float fMaxDegree = 0f;

		float fEfRadiusOffset = 0.05f;
		float fEfRadius = TILE_SIZE / 6f;

		// Works out the angle span the circle covers on this tile. The origin tile gets a full
		// 360°. For other tiles, the four corner angles seen from the centre are moved into [0,
		// 360) and sorted. If they span 180° or more, the tile straddles 0°, so the arc runs from
		// [2] to [1]. Example: corners at 10, 20, 340 and 350 give min 340 and max 20.
		if (y == BaseY && x == BaseX)
		{
			fMinDegree = 0f;
			fMaxDegree = 360f;
		}
		else
		{
			sSpreadMilkEf.afSpreadEfDegree[0] = BM_GetDegree2Point(fY - fcY, fX - fcX);
			sSpreadMilkEf.afSpreadEfDegree[1] = BM_GetDegree2Point(fY - fcY, fX + fW - fcX);
			sSpreadMilkEf.afSpreadEfDegree[2] = BM_GetDegree2Point(fY + fH - fcY, fX - fcX);
			sSpreadMilkEf.afSpreadEfDegree[3] = BM_GetDegree2Point(fY + fH - fcY, fX + fW - fcX);
			for (i = 0; i < 4; i++)
			{
				if (sSpreadMilkEf.afSpreadEfDegree[i] < 0)
				{
					sSpreadMilkEf.afSpreadEfDegree[i] += 360f;
				}
			}
			for (i = 0; i < 4; i++)
			{
				for (int j = i + 1; j < 4; j++)
				{
					if (sSpreadMilkEf.afSpreadEfDegree[i] > sSpreadMilkEf.afSpreadEfDegree[j])
					{
						float fTemp = sSpreadMilkEf.afSpreadEfDegree[i];
						sSpreadMilkEf.afSpreadEfDegree[i] = sSpreadMilkEf.afSpreadEfDegree[j];
						sSpreadMilkEf.afSpreadEfDegree[j] = fTemp;
					}
				}
			}

			if (sSpreadMilkEf.afSpreadEfDegree[3] - sSpreadMilkEf.afSpreadEfDegree[0] < 180)
			{
				fMinDegree = sSpreadMilkEf.afSpreadEfDegree[0];
				fMaxDegree = sSpreadMilkEf.afSpreadEfDegree[3];
			}
			else
			{
				fMinDegree = sSpreadMilkEf.afSpreadEfDegree[2];
				fMaxDegree = sSpreadMilkEf.afSpreadEfDegree[1];
			}
		}
		float fDegree;
		// Span across the 0° wrap. For min 340 and max 20 this gives 20 + 360 - 340 = 40. Dividing
		// by 8 gives a 5° step.
		if (fMinDegree > 270 && fMaxDegree < 90 && fMaxDegree > 0)
		{
			fDegree = fMaxDegree + 360f - fMinDegree;
		}
		else
		{
			fDegree = fMaxDegree - fMinDegree;
		}
		fDegree /= 8f;

		// Writes ten sample angles, min + step * i, and brings any angle above 360 back down. With
		// min 340 and step 5, sample 8 is 380, which becomes 20.
		for (i = 0; i < 10; i++)
		{
			sSpreadMilkEf.afSpreadEfDegree[i] = fMinDegree + fDegree * (float)i;
			if (sSpreadMilkEf.afSpreadEfDegree[i] > 360)
			{
				sSpreadMilkEf.afSpreadEfDegree[i] -= 360f;
			}
		}

		// The effect ring sits 0.05 tiles inside the fill edge. Samples 1 to 8 place this tile's
		// effect slots 0 to 7.
		float fTemp1 = (fCurRadius - fEfRadiusOffset) * TILE_SIZE;

		for (i = 1; i < 9; i++)
		{
			float fEfX = fcX + fTemp1 * BM_GetSCTFunc(1, sSpreadMilkEf.afSpreadEfDegree[i]);
			float fEfY = fcY + fTemp1 * BM_GetSCTFunc(0, sSpreadMilkEf.afSpreadEfDegree[i]);

			this.m_v3SetValue.Set(fEfX, fEfY, 0f);

			this.m_asMilkEf[iTempIdxY, iTempIdxX, i - 1].trMilkEf.localPosition = this.m_v3SetValue;
			this.m_asMilkEf[iTempIdxY, iTempIdxX, i - 1].goMilkEf.gameObject.SetActive(true);
		}

		float fPosX = 0f;
		float fPosY = 0f;
		int iSearchDir = 0;
		int iBackDir = 0;

		// The four edge flags record which edges of this tile have already started a neighbour
		// spread. Edge 0 is the bottom edge (leads to y + 1, direction 1), 1 the top (direction
		// 2), 2 the left (direction 3) and 3 the right (direction 4).
		for (i = 0; i < 4; i++)
		{
			this.m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[i] = false;
		}

		// The edge that faces the tile the milk came from is marked as done, so the milk never
		// flows back into it. Example: arriving with direction 1 (from row y - 1) marks edge 1,
		// the top edge.
		switch (iDir)
		{
			case 1:
				iBackDir = 2;
				break;
			case 2:
				iBackDir = 1;
				break;
			case 3:
				iBackDir = 4;
				break;
			case 4:
				iBackDir = 3;
				break;
		}
		if (iDir != 0)
			this.m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[iBackDir - 1] = true;

		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(24, 0f, false);
		// Runs one step past fMaxRadius. bSpreadMilk stays true while any frame of the spread is
		// running.
		while (fCurRadius < fMaxRadius + fSpeed)
		{
			this.bSpreadMilk = true;
			float fChkRad = fCurRadius * TILE_SIZE;

			bool[] abChkSpreadMilkLine = this.m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine;
			for (i = 0; i < 4; i++)
			{
				// For each edge not yet reached, skip it until the distance from the centre to the
				// edge's line is less than the radius. Then take the point of the edge segment
				// nearest the centre: the near end, or the centre's projection if the centre lies
				// within the edge's range.
				if (!abChkSpreadMilkLine[i])
				{
					switch (i)
					{
						case 0:
							if (Mathf.Abs(fY - fcY) >= fChkRad)
								continue;

							if (fX + fW < fcX)
							{
								fPosX = fX + fW;
								fPosY = fY;
							}
							else if (fX > fcX)
							{
								fPosX = fX;
								fPosY = fY;
							}
							else
							{
								fPosX = fcX;
								fPosY = fY;
							}

							iSearchDir = 1;
							break;
						case 1:
							if (Mathf.Abs(fY + fH - fcY) >= fChkRad)
								continue;

							if (fX + fW < fcX)
							{
								fPosX = fX + fW;
								fPosY = fY + fH;
							}
							else if (fX > fcX)
							{
								fPosX = fX;
								fPosY = fY + fH;
							}
							else
							{
								fPosX = fcX;
								fPosY = fY + fH;
							}

							iSearchDir = 2;
							break;
						case 2:
							if (Mathf.Abs(fX - fcX) >= fChkRad)
								continue;

							if (fY + fH < fcY)
							{
								fPosX = fX;
								fPosY = fY + fH;
							}
							else if (fY > fcY)
							{
								fPosX = fX;
								fPosY = fY;
							}
							else
							{
								fPosX = fX;
								fPosY = fcY;
							}

							iSearchDir = 3;
							break;
						case 3:
							if (Mathf.Abs(fX + fW - fcX) >= fChkRad)
								continue;

							if (fY + fH < fcY)
							{
								fPosX = fX + fW;
								fPosY = fY + fH;
							}
							else if (fY > fcY)
							{
								fPosX = fX + fW;
								fPosY = fY;
							}
							else
							{
								fPosX = fX + fW;
								fPosY = fcY;
							}

							iSearchDir = 4;
							break;
					}

					// Compares squared distances, so no square root is needed. When the edge is
					// inside the circle, the tile's state becomes 2 and the neighbour is spread
					// with the current radius. The edge flag makes this happen only once per edge.
					if (BM_DistSquared(fPosX, fPosY, fcX, fcY) <= fChkRad * fChkRad)
					{
						this.m_aiCheckSpreadMilk[iTempIdx, y, x] = 2;

						this.BM_SpreadMilk(y, x, BaseY, BaseX, iSearchDir, iTempIdx, fCurRadius);
						this.m_asMilkEf[iTempIdxY, iTempIdxX, iTempIdx].abChkSpreadMilkLine[i] = true;
					}
				}
			}

			// Growth depends on frame time, so the spread takes the same real time at any frame
			// rate.
			fCurRadius += fSpeed * 30f * Time.deltaTime;
			mtrCookie.SetFloat("_Radius", fCurRadius);

			fTemp1 = (fCurRadius - fEfRadiusOffset) * TILE_SIZE;

			for (i = 1; i < 9; i++)
			{
				float fEfX = fcX + fTemp1 * BM_GetSCTFunc(1, sSpreadMilkEf.afSpreadEfDegree[i]);
				float fEfY = fcY + fTemp1 * BM_GetSCTFunc(0, sSpreadMilkEf.afSpreadEfDegree[i]);

				int iTempY = iTempIdxY;
				int iTempX = iTempIdxX;
				if ((iTempY >= 0 || iTempY < 11) && (iTempX >= 0 || iTempX < 11))
				{
					// Keeps each effect sprite fEfRadius inside any edge whose neighbour is a
					// block tile with i1W_5 other than 1, so the ring does not draw over those
					// blocks.
					if (fX > (fEfX - fEfRadius))
					{
						int iMvIdx1 = x - 1;
						int iMvIdx2 = y;
						if (BM_IsBlockTile(iMvIdx2, iMvIdx1))
						{
							if (this.m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1)
							{
								fEfX = fX + fEfRadius;
							}
						}
					}
					if (fX + fW < fEfX + fEfRadius)
					{
						int iMvIdx1 = x + 1;
						int iMvIdx2 = y;
						if (BM_IsBlockTile(iMvIdx2, iMvIdx1))
						{
							if (this.m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1)
							{
								fEfX = fX + fW - fEfRadius;
							}
						}
					}
					if (fY > (fEfY - fEfRadius))
					{
						int iMvIdx1 = x;
						int iMvIdx2 = y + 1;
						if (BM_IsBlockTile(iMvIdx2, iMvIdx1))
						{
							if (this.m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1)
							{
								fEfY = fY + fEfRadius;
							}
						}
					}
					if (fY + fH < fEfY + fEfRadius)
					{
						int iMvIdx1 = x;
						int iMvIdx2 = y - 1;
						if (BM_IsBlockTile(iMvIdx2, iMvIdx1))
						{
							if (this.m_asTile[iMvIdx2, iMvIdx1].i1W_5 != 1)
							{
								fEfY = fY + fH - fEfRadius;
							}
						}
					}

					this.m_v3SetValue.Set(fEfX, fEfY, 0f);

					this.m_asMilkEf[iTempY, iTempX, i - 1].trMilkEf.localPosition = this.m_v3SetValue;
				}
			}

			// Waits one frame between growth steps.
			yield return null;
		}

		// The texture and sprite are removed at once. The GameObject itself is removed by Destroy,
		// which waits until the end of the frame.
		UnityEngine.Object.DestroyImmediate(goMilk.GetComponent<SpriteRenderer>().sprite.texture);
		UnityEngine.Object.DestroyImmediate(goMilk.GetComponent<SpriteRenderer>().sprite);
		UnityEngine.Object.Destroy(goMilk);

		for (i = 1; i < 9; i++)
		{
			this.m_asMilkEf[iTempIdxY, iTempIdxX, i - 1].goMilkEf.gameObject.SetActive(false);
		}

		// Looks for entries in m_lSpreadMilk at this tile. An entry with the current success index
		// gives its index to the tile and sets layer 1's state to 3, and then no new milk object
		// is made. Entries with any other index are destroyed and removed from the list.
		bool bSet = true;
		for (i = 0; i < this.m_lSpreadMilk.Count; i++)
		{
			if (this.m_lSpreadMilk[i].ix == x && this.m_lSpreadMilk[i].iy == y)
			{
				if (this.m_lSpreadMilk[i].iMilkIndex == this.m_iCurSucMilkIndex)
				{
					this.m_asTile[y, x].i3K_1 = this.m_iCurSucMilkIndex;
					this.m_aiCheckSpreadMilk[1, y, x] = 3;
					bSet = false;
				}
				else
				{
					UnityEngine.Object.Destroy(this.m_lSpreadMilk[i].goMilkObj);
					this.m_lSpreadMilk.Remove(this.m_lSpreadMilk[i]);
				}
			}
		}
		this.bSpreadMilk = false;

		// When no entry matched, a milk object is created. The first spread while the start
		// tutorial is on waits one second and then advances the tutorial. The flag is cleared
		// first, so this happens only once.
		if (bSet)
		{
			BM_CreateMilkObject(y, x, iTempIdx);
			if (this._UseStartTutorial)
			{
				this._UseStartTutorial = false;
				yield return new WaitForSeconds(1f);
				TutorialControl.Instance.Process();
			}
		}
	}
	/// <summary>
	/// Tries to pass milk from tile (y, x) to the neighbour in direction iPreDir. Direction 1 goes
	/// to row y + 1, 2 to y - 1, 3 to column x - 1 and 4 to x + 1. An unknown direction leaves the
	/// target at (0, 0).
	/// </summary>
	private void BM_SpreadMilk(int y, int x, int BaseY, int BaseX, int iPreDir, int iTempIdx, float fCurSpeed)
	{
		int iMvIdx1 = 0; // X
		int iMvIdx2 = 0; // Y
		int iMvDir = iPreDir; // 1:Up, 2:Down, 3:Left, 4:Right

		switch (iMvDir)
		{
			case 1:
				iMvIdx1 = x;
				iMvIdx2 = y + 1;
				break;
			case 2:
				iMvIdx1 = x;
				iMvIdx2 = y - 1;
				break;
			case 3:
				iMvIdx1 = x - 1;
				iMvIdx2 = y;
				break;
			case 4:
				iMvIdx1 = x + 1;
				iMvIdx2 = y;
				break;
		}

		// Stops if the neighbour already holds the same milk value.
		if (this.m_asTile[y, x].i3K_1 == this.m_asTile[iMvIdx2, iMvIdx1].i3K_1)
			return;

		int iChkIdx = 0;
		// In mix-check mode the spread stops when this tile holds the current milk and the
		// neighbour holds any milk. Otherwise the layer is 0 when the neighbour holds the current
		// milk and 1 when it does not. A neighbour with different milk that has already spread
		// (state 2 or more) starts the combine coroutine, and spreading still goes on. The same
		// milk in that state stops it.
		if (this.m_bCheckMixMilk)
		{
			if (this.m_iCurMilkIndex == this.m_asTile[y, x].i3K_1 && this.m_asTile[iMvIdx2, iMvIdx1].i3K_1 > 0)
				return;
		}
		else
		{
			if (this.m_iCurMilkIndex == this.m_asTile[iMvIdx2, iMvIdx1].i3K_1)
			{
				iChkIdx = 0;
			}
			else
			{
				iChkIdx = 1;
			}

			if (this.m_asTile[iMvIdx2, iMvIdx1].i3K_1 > 0 && this.m_aiCheckSpreadMilk[iChkIdx, iMvIdx2, iMvIdx1] >= 2)
			{ // 다른 우유가 퍼지다가 기존에 설치된 다른 우유를 만나면 두 우유를 합칩니다.
				if (this.m_asTile[y, x].i3K_1 != this.m_asTile[iMvIdx2, iMvIdx1].i3K_1)
				{
					base.StartCoroutine(this.BM_coSetMixMilkFnCombine(iMvIdx2, iMvIdx1));
				}
				else
				{
					return;
				}
			}
		}


		if (!this.BM_CheckMilk(y, x, iMvDir))
			return;

		// The target must lie in the 11-tile window from start - 1 to start + 9. For example,
		// m_iStartTile1 = 3 allows columns 2 to 12, which matches indices 0 to 10 in m_asMilkEf.
		if (iMvIdx1 < this.m_iStartTile1 - 1 || iMvIdx1 > this.m_iStartTile1 + 9)
			return;
		if (iMvIdx2 < this.m_iStartTile2 - 1 || iMvIdx2 > this.m_iStartTile2 + 9)
			return;


		float fCenX;
		float fCenY;
		int iGapX = iMvIdx1 - BaseX;
		int iGapY = iMvIdx2 - BaseY;
		fCenX = 0.5f - (float)iGapX;
		fCenY = 0.5f + (float)iGapY;


		float fX;
		float fY;
		fX = (float)iMvIdx1 * TILE_SIZE - 37f; // left
		fY = -(float)iMvIdx2 * TILE_SIZE - 37f; // bottom


		float fCurRadiua;
		float fcX = (float)BaseX * TILE_SIZE;
		float fcY = -(float)BaseY * TILE_SIZE;
		// The radius at which the circle first touches the target tile. If the incoming radius is
		// already more than 0.35 tiles past it, the circle is moved to the current tile and
		// restarts at 0.5. Example: incoming 1.4 against a touch radius of 1.0 is greater than
		// 1.35, so it restarts.
		fCurRadiua = BM_RadiusOverlapCircleRect(0, fX, fY, fcX, fcY); // from inside tile size
		fCurRadiua /= TILE_SIZE;

		if (fCurSpeed > fCurRadiua + 0.35f)
		{
			BaseY = y;
			BaseX = x;
			fCurSpeed = 0.5f;
		}

		// Claims the target: it takes this tile's milk value and state 1 in the layer. The spread
		// coroutine later raises the state to 2 when the target passes milk on.
		this.m_asTile[iMvIdx2, iMvIdx1].i3K_1 = this.m_asTile[y, x].i3K_1;
		this.m_aiCheckSpreadMilk[iTempIdx, iMvIdx2, iMvIdx1] = 1;

		this.BM_CreateSpreadMilkObj(iMvIdx2, iMvIdx1, BaseY, BaseX, iTempIdx, this.m_asTile[iMvIdx2, iMvIdx1].i3K_1, iMvDir, fCurSpeed);
	}

	/// <summary>
	/// A tile with i4B_123 = 10 acts as a bomb and is cleared, so it fires only once. In mission 0,
	/// unless the game has ended, a pooled cookie is placed on the tile with block sprite 9, an
	/// effect starts at its position, and the cookie flies to the boss character. The block image
	/// is reset either way. In other missions, an in-game effect plays and ExplodeSpecialCookie is
	/// called at the tile.
	/// </summary>
	private void BM_CheckBoom(int iMvIdx2, int iMvIdx1)
	{
		if (this.m_asTile[iMvIdx2, iMvIdx1].i4B_123 == 10)
		{ // Boom!
			this.m_asTile[iMvIdx2, iMvIdx1].i4B_123 = 0;
			if (this.m_iMissionKind == 0)
			{
				if (iGameEnd == 0)
				{
					BM_cCookie pScript = null;

					float fStartPosX, fStartPosY, fEndPosX, fEndPosY;
					int nTimes;

					GameObject goTempObj = m_opCookie.OPool_NewItem();
					BM_cCookie pComScript = goTempObj.GetComponent<BM_cCookie>();

					goTempObj.transform.parent = this.trCharCam;
					this.m_v3SetValue.Set(1f, 1f, 1f);
					goTempObj.transform.localScale = this.m_v3SetValue;
					this.m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -(iMvIdx2 * TILE_SIZE), 0f);
					goTempObj.transform.localPosition = this.m_v3SetValue;
					goTempObj.layer = (int)BM_eLayer.CHAR;
					goTempObj.tag = "Cookie";
					pScript = pComScript;
					pScript.iRow = iMvIdx2;
					pScript.iCol = iMvIdx1;
					pScript.SetSpriteRendererValue();
					pScript.sprrdrCookie.sprite = this.m_asprCookies[0];
					pScript.sprrdrCookie.sortingOrder = 21;

					goTempObj.transform.GetChild(0).transform.parent = pComScript.transform;
					this.m_v3SetValue.Set(0.8f, 0.8f, 1f);
					goTempObj.transform.GetChild(0).transform.localScale = this.m_v3SetValue;
					goTempObj.transform.GetChild(0).transform.localPosition = Vector3.zero;
					goTempObj.transform.GetChild(0).gameObject.layer = goTempObj.layer;
					pScript.sprrdrCookie.sprite = this.m_asprBlocks[9];

					fStartPosX = BM_PosCookie2Char(0, pScript.iCol, 0f);
					fStartPosY = BM_PosCookie2Char(1, pScript.iRow, 0f);
					this.m_v3SetValue.Set(fStartPosX, fStartPosY, 0f);
					pScript.trCookie.localPosition = this.m_v3SetValue;

					Vector3 vc3Temp = this.sIngameBossChar.goCharacter.transform.localPosition;
					fEndPosX = vc3Temp.x;
					fEndPosY = this.sIngameBossChar.goCharacter.transform.localPosition.y + this.AdjustCookieCharUIPosGap(3);
					nTimes = 10;
					// A new effect holder object is created for each bomb, and the flying cookie
					// keeps it as goBoomEf.
					m_goTempBoom = new GameObject("BoomEf");
					base.StartCoroutine(this.BM_CoStartCharEf(46, -1, 0, 0, 0, fStartPosX, fStartPosY, 0f, 0f, 0f, 0f, 0f, null));
					pScript.goBoomEf = m_goTempBoom;

					base.StartCoroutine(this.BM_CoFlyCookie(goTempObj, pScript, -1, 1, 1, nTimes, fEndPosX, fEndPosY));
				}
				this.BM_SetBlockImg(iMvIdx2, iMvIdx1, 2, null);
			}
			else
			{
				base.StartCoroutine(this.BM_CoStartInGameEf(4, m_acCookie[iMvIdx2, iMvIdx1], -1, -1, 0, 0, 0f, 0f, 0, 0f));
				this.ExplodeSpecialCookie(2, 0, iMvIdx2, iMvIdx1, 3, 3, 0f, 0f, 0);
			}
		}
	}

	/// <summary>
	/// Sets the active count to 1 on every arrow entry at this tile with the given direction, then
	/// writes it back into the list. When bSetObj is true, it also creates a marker with block
	/// sprite 184 at the tile.
	/// </summary>
	private void BM_StartMovingArrow(int iMvIdx2, int iMvIdx1, int iCheckArrowEf, bool bSetObj)
	{
		_sArrowInfo sArrowInfo;
		for (int i = 0; i < this.m_lArrowInfo.Count; i++)
		{
			sArrowInfo = this.m_lArrowInfo[i];
			if (sArrowInfo.iy == iMvIdx2 && sArrowInfo.ix == iMvIdx1 && sArrowInfo.iArrowDir == iCheckArrowEf)
			{
				sArrowInfo.iArrowActiveCnt = 1;

				if (bSetObj)
				{
					sArrowInfo.goArrowObjShow = UnityEngine.Object.Instantiate<GameObject>(this.m_goBlocks);
					sArrowInfo.goArrowObjShow.transform.parent = this.trCookieRoot;
					sArrowInfo.goArrowObjShow.layer = (int)BM_eLayer.TILE;
					sArrowInfo.goArrowObjShow.GetComponent<SpriteRenderer>().sortingOrder = 1;
					sArrowInfo.goArrowObjShow.GetComponent<SpriteRenderer>().sprite = this.m_asprBlocks[184];
					this.m_v3SetValue.Set(iMvIdx1 * TILE_SIZE, -(iMvIdx2 * TILE_SIZE), 1f);
					sArrowInfo.goArrowObjShow.transform.localPosition = this.m_v3SetValue;
				}
				this.m_lArrowInfo[i] = sArrowInfo;
			}
		}
	}

	private bool BM_CheckArrow(int iMvIdx2, int iMvIdx1)
	{
		// During showtime type 15, arrows are not triggered.
		if (bShowtimePlay && iShowtimeType == 15)
			return false;

		// Values 301–309 select a set of directions: 301→1, 302→3, 303→2, 304→4, 305→1 and 2,
		// 306→3 and 4, 307→1 to 4, 308→5 to 8, 309→1 to 8. Only the first call in each case
		// creates the marker. Clearing the value makes each arrow tile fire once. The return value
		// tells whether it fired.
		if (this.m_asTile[iMvIdx2, iMvIdx1].i6B_123 >= 301 && this.m_asTile[iMvIdx2, iMvIdx1].i6B_123 <= 309)
		{
			switch (this.m_asTile[iMvIdx2, iMvIdx1].i6B_123)
			{
				case 301:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
					break;
				case 302:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, true);
					break;
				case 303:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, true);
					break;
				case 304:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, true);
					break;
				case 305:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
					break;
				case 306:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, true);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
					break;
				case 307:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
					break;
				case 308:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 5, true);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 7, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 8, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 6, false);
					break;
				case 309:
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 1, true);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 2, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 3, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 4, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 5, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 7, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 8, false);
					this.BM_StartMovingArrow(iMvIdx2, iMvIdx1, 6, false);
					break;
			}

			this.m_asTile[iMvIdx2, iMvIdx1].i6B_123 = 0;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Ids 27 and 28 pick key value 24 or 25 and sprite 315 or 316, and remove block type 9 or 10
	/// at this tile. Then the whole map is scanned for matching lock tiles.
	/// </summary>
	private void BM_CheckKey(int iMvIdx2, int iMvIdx1)
	{
		_sTileInfo pSData;
		int id = this.m_asTile[iMvIdx2, iMvIdx1].i6B_123;
		if (id == 27 || id == 28)
		{
			int nImg = 0;
			int iCompKey = 0;

			if (id == 27)
			{
				iCompKey = 24;
				nImg = 315;
			}
			else
			{
				iCompKey = 25;
				nImg = 316;
			}

			this.BM_RemoveTileBlock(9 + (id - 27), iMvIdx2, iMvIdx1, 0);

			bool bCheckKeyBlock = false;
			for (int j = 0; j < this.m_iMapSizeH; j++)
			{
				for (int k = 0; k < this.m_iMapSizeW; k++)
				{
					bCheckKeyBlock = false;
					pSData = this.m_asTile[j, k];
					if (pSData.i6B_123 == iCompKey)
					{
						bCheckKeyBlock = true;
					}

					// A tile with value 26 matches key 24 when the ones digit of i6B_45 is 0, and
					// key 25 when i6B_45 / 10 is 0. Example: i6B_45 = 10 matches key 24 but not
					// key 25.
					if (pSData.i6B_123 == 26)
					{
						if (iCompKey == 24)
						{
							if (pSData.i6B_45 % 10 == 0)
							{
								bCheckKeyBlock = true;
							}
						}
						else if (iCompKey == 25)
						{
							if (pSData.i6B_45 / 10 == 0)
							{
								bCheckKeyBlock = true;
							}
						}
					}

					// For each matching tile, a sprite appears at the key's tile and flies to that
					// tile at (k, j). The target is encoded as j * 100 + k, and a sound plays for
					// each match.
					if (bCheckKeyBlock)
					{
						GameObject goBack = UnityEngine.Object.Instantiate<GameObject>(this.m_goBlocks);
						goBack.GetComponent<SpriteRenderer>().sortingOrder = 0;
						goBack.GetComponent<SpriteRenderer>().sprite = this.m_asprBlocks[nImg];
						goBack.layer = (int)BM_eLayer.TILE;
						goBack.transform.parent = this.trEtc;
						goBack.transform.localPosition = new Vector3(iMvIdx1 * TILE_SIZE, -iMvIdx2 * TILE_SIZE - 37, 0f);
						goBack.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
						goBack.transform.localScale = new Vector3(1f, 1f, 1f);
						MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0f, false);
						base.StartCoroutine(this.BM_CoFlyUIObject(goBack, 9 + (id - 27), j * 100 + k, 3, 2, 1f, k * TILE_SIZE, -j * TILE_SIZE, 0f));
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless volcano chocolate is on. Types 0 and 2 remove any block with i4B_123 =
	/// 24 from the four neighbours. Type 1 removes the block on this tile if this tile or any
	/// neighbour has a spread-milk entry, and stops at the first hit. Other types do nothing.
	/// </summary>
	private void BM_CheckVolcanoChocoAshActive(int iMvIdx2, int iMvIdx1, int iCheckType = 0)
	{
		if (!this.m_bVolcanoChoco)
			return;

		int iNearIdx2 = 0;
		int iNearIdx1 = 0;
		switch (iCheckType)
		{
			case 0: 
			case 2: 
				for (int i = 1; i <= 4; i++)
				{
					switch (i)
					{
						case 1:
							iNearIdx1 = iMvIdx1;
							iNearIdx2 = iMvIdx2 + 1;
							break;
						case 2:
							iNearIdx1 = iMvIdx1;
							iNearIdx2 = iMvIdx2 - 1;
							break;
						case 3:
							iNearIdx1 = iMvIdx1 - 1;
							iNearIdx2 = iMvIdx2;
							break;
						case 4:
							iNearIdx1 = iMvIdx1 + 1;
							iNearIdx2 = iMvIdx2;
							break;
					}

					if (this.m_asTile[iNearIdx2, iNearIdx1].i4B_123 == 24)
					{
						this.BM_RemoveTileBlock(5, iNearIdx2, iNearIdx1, 0);
					}
				}
				break;
			default:
				if (iCheckType != 1)
					break;

				bool bTemp = false;
				for (int i = 0; i <= 4; i++)
				{
					switch (i)
					{
						case 0:
							iNearIdx1 = iMvIdx1;
							iNearIdx2 = iMvIdx2;
							break;
						case 1:
							iNearIdx1 = iMvIdx1;
							iNearIdx2 = iMvIdx2 + 1;
							break;
						case 2:
							iNearIdx1 = iMvIdx1;
							iNearIdx2 = iMvIdx2 - 1;
							break;
						case 3:
							iNearIdx1 = iMvIdx1 - 1;
							iNearIdx2 = iMvIdx2;
							break;
						case 4:
							iNearIdx1 = iMvIdx1 + 1;
							iNearIdx2 = iMvIdx2;
							break;
					}

					for (int j = 0; j < this.m_lSpreadMilk.Count; j++)
					{
						if (this.m_lSpreadMilk[j].iy == iNearIdx2 && this.m_lSpreadMilk[j].ix == iNearIdx1)
						{
							this.BM_RemoveTileBlock(5, iMvIdx2, iMvIdx1, 0);
							bTemp = true;
							break;
						}
					}

					if (bTemp)
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Only in mission 3. A tile value of 4 to 6 means part of a duck. The code looks through the
	/// 10 duck slots that are not saved and have a size, and picks the first whose square, of that
	/// size from its top-left tile, covers this tile.
	/// </summary>
	private void BM_CheckMixDuck(int iMvIdx2, int iMvIdx1)
	{
		if (this.m_iMissionKind != 3)
			return;

		if (this.m_asTile[iMvIdx2, iMvIdx1].i4B_123 >= 4 && this.m_asTile[iMvIdx2, iMvIdx1].i4B_123 <= 6)
		{
			int iTarY = -1;

			for (int i = 0; i < 10; i++)
			{
				if (!this.m_asDuckInfo[i].bSave && this.m_asDuckInfo[i].iDuckSize > 0)
				{
					for (int j = 0; j < this.m_asDuckInfo[i].iDuckSize; j++)
					{
						for (int k = 0; k < this.m_asDuckInfo[i].iDuckSize; k++)
						{
							int iTempX = this.m_asDuckInfo[i].iDuckTileX + j;
							int iTempY = this.m_asDuckInfo[i].iDuckTileY + k;
							if (iTempX == iMvIdx1 && iTempY == iMvIdx2)
							{
								iTarY = i;
								break;
							}
						}

						if (iTarY != -1)
							break;
					}
				}
				if (iTarY != -1)
					break;
			}

			// The duck is marked saved and scores. Its size comes from the top-left tile's value
			// minus 3, giving 1 to 3. Image numbers 1 to 5 map to sprite ids, and any other number
			// uses 0.
			if (iTarY != -1)
			{
				this.m_asDuckInfo[iTarY].bSave = true;
				BM_SetPlayScore(SCORE_MISSION);

				int iTempX = this.m_asDuckInfo[iTarY].iDuckTileX;
				int iTempY = this.m_asDuckInfo[iTarY].iDuckTileY;
				float fTargetPosX = this.BM_PosCookie2Char(0, iTempX, this.AdjustCookieCharUIPosGap(4));
				float fTargetPosY = this.BM_PosCookie2Char(1, iTempY, this.AdjustCookieCharUIPosGap(5));

				int iImg = 0;
				int iImgNum = this.m_asDuckInfo[iTarY].iDuckImgN;
				switch (iImgNum)
				{
					case 1:
						iImg = 4;
						break;
					case 2:
						iImg = 5;
						break;
					case 3:
						iImg = 6;
						break;
					case 4:
						iImg = 7;
						break;
					case 5:
						iImg = 143;
						break;
				}

				Vector3 v3TempValue;
				GameObject goClone = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3TempValue, 
					iImg, 
					this.m_iIngameMapNum, false, false);

				goClone.layer = (int)BM_eLayer.UI;
				goClone.transform.localPosition = new Vector3(fTargetPosX, fTargetPosY, 0f);
				int iSizeIdx = this.m_asTile[iTempY, iTempX].i4B_123 - 3;
				goClone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
				// The UI copy is scaled to size / 3 and shifted toward the duck's centre: 37 units
				// for size 2 and one tile for size 3. After it starts flying, all of the duck's
				// tiles are cleared, and the image is reset after 0.01 seconds.
				goClone.transform.localScale = new Vector3((float)iSizeIdx / 3f, (float)iSizeIdx / 3f, 1f);
				Vector3 v3CloneLocalPos = goClone.transform.localPosition;
				switch (iSizeIdx)
				{
					case 1:
						goClone.transform.localPosition = new Vector3(v3CloneLocalPos.x, v3CloneLocalPos.y, v3CloneLocalPos.z);
						break;
					case 2:
						goClone.transform.localPosition = new Vector3(v3CloneLocalPos.x + 37f, v3CloneLocalPos.y - 37f, v3CloneLocalPos.z);
						break;
					case 3:
						goClone.transform.localPosition = new Vector3(v3CloneLocalPos.x + TILE_SIZE, v3CloneLocalPos.y - TILE_SIZE, v3CloneLocalPos.z);
						break;
				}
				MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(3, 0f, false);
				base.StartCoroutine(this.BM_CoFlyUIObject(goClone, 0, this.m_iIngameMapNum, 1, iSizeIdx, 1f / 3f, v3TempValue.x, v3TempValue.y, 0f));
				for (int i = 0; i < iSizeIdx; i++)
				{
					for (int j = 0; j < iSizeIdx; j++)
					{
						this.m_asTile[iTempY + i, iTempX + j].i4B_123 = 0;
					}
				}
				base.StartCoroutine(this.BM_CoTempNullDuckImg(iTempY, iTempX, 0.01f));
			}
		}
	}

	/// <summary>
	/// Waits only when fWaitTime is positive, then resets the block image at the tile.
	/// </summary>
	private IEnumerator BM_CoTempNullDuckImg(int iTempTarY, int iTempTarX, float fWaitTime)
	{
		if (fWaitTime > 0f)
		{
			yield return new WaitForSeconds(fWaitTime);
		}
		this.BM_SetBlockImg(iTempTarY, iTempTarX, 2, null);
	}

	/// <summary>
	/// Returns true if the move from (iX, iY) to (iMvX, iMvY) is already stored in any hint slot,
	/// in either direction, so swapped pairs also count as duplicates.
	/// </summary>
	private bool BM_CheckAddCheckCookieHint(int iY, int iX, int iMvY, int iMvX)
	{
		for (int i = 0; i < BM_cGameController.MAX_CHECKHINT_ARR_CNT; i++)
		{
			if (this.m_asCheckCookieHint[i].iCookieHintX == iX && 
				this.m_asCheckCookieHint[i].iCookieHintY == iY && 
				this.m_asCheckCookieHint[i].iCookieHintMvX == iMvX && 
				this.m_asCheckCookieHint[i].iCookieHintMvY == iMvY)
				return true;

			if (this.m_asCheckCookieHint[i].iCookieHintX == iMvX && 
				this.m_asCheckCookieHint[i].iCookieHintY == iMvY && 
				this.m_asCheckCookieHint[i].iCookieHintMvX == iX && 
				this.m_asCheckCookieHint[i].iCookieHintMvY == iY)
				return true;	
		}
		return false;
	}
}
