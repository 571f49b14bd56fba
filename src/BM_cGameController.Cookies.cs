using UnityEngine;
using System.Collections;

//-------------------------------------------
// 게임 컨트롤러 - 쿠키
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//-------------------------------------------
	// 쿠키
	//-------------------------------------------
	// 쿠키 종류 = 색 + 1 + 단계 * 색 수 (젤리, 버블티, 반죽 쿠키는 그 시작 종류 + 색)
	public BM_eCookieColor GetCookieColor(BM_eCookieKind eKind)
	{
		int iKind = (int)eKind;
		if (iKind >= (int)BM_eCookieKind.eJELLY_COKKIE_GREEN)
			iKind -= (int)BM_eCookieKind.eJELLY_COKKIE_GREEN;
		else
			iKind -= 1;
		// Adding the colour count before the modulo keeps the result in 0..count-1 for small
		// negative values. For example, with 5 colours kind 7 gives 6 % 5 = 1, and kind 0 gives
		// (-1 + 5) % 5 = 4.
		return (BM_eCookieColor)((iKind + m_iCookieColorCnt) % m_iCookieColorCnt);
	}

	// 특수 쿠키 단계: eSCOOKIE_ROW(가로), eSCOOKIE_COL(세로), eSCOOKIE_3X3, eSCOOKIE_RAINBOW, 보통 쿠키는 eSCOOKIE_NONE
	public int GetCookieSpecialType(BM_eCookieKind eKind)
	{
		if (eKind == BM_eCookieKind.eRAINBOW)
			return eSCOOKIE_RAINBOW;
		if ((int)eKind < 1 || (int)eKind >= (int)BM_eCookieKind.eRAINBOW)
			return eSCOOKIE_NONE;

		// The tier is (kind - 1) / colour count. For example, with 5 colours kind 8 gives 7 / 5 =
		// 1, which is ROW. Tiers 0 and 3 fall through to NONE.
		switch (((int)eKind - 1) / m_iCookieColorCnt)
		{
			case 1: return eSCOOKIE_ROW;
			case 2: return eSCOOKIE_COL;
			case 4: return eSCOOKIE_3X3;
			default: return eSCOOKIE_NONE;
		}
	}

	public void BM_CreateCookie(int iRow, int iCol, BM_eCookieKind eKind)
	{
		m_acCookie[iRow, iCol] = BM_NewCookie(iRow, iCol, eKind);
	}

	// 풀에서 쿠키 하나를 꺼내 (iRow, iCol) 자리에 놓는다 (판 배열은 건드리지 않음)
	BM_cCookie BM_NewCookie(int iRow, int iCol, BM_eCookieKind eKind)
	{
		GameObject goCookie = m_opCookie.OPool_NewItem();
		BM_cCookie cCookie = goCookie.GetComponent<BM_cCookie>();

		// Parent is set before the local scale and position, so that both are taken relative to
		// trCookieRoot.
		goCookie.transform.parent = trCookieRoot;
		m_v3SetValue.Set(1f, 1f, 1f);
		goCookie.transform.localScale = m_v3SetValue;
		// Columns grow along +x and rows grow along -y. For example, row 2, column 3 sits at (3,
		// -2) tiles.
		m_v3SetValue.Set(iCol * TILE_SIZE, -iRow * TILE_SIZE, 0f);
		goCookie.transform.localPosition = m_v3SetValue;
		goCookie.tag = "Cookie";

		cCookie.iRow = iRow;
		cCookie.iCol = iCol;
		cCookie.iTileSize = TILE_SIZE;
		cCookie.eMyKind = eKind;
		cCookie.eMyShuffleKind = eKind;
		cCookie.SetSpriteRendererValue();
		// The sprite array is indexed by kind - 1, so eKind must be at least 1.
		cCookie.sprrdrCookie.sprite = m_asprCookies[(int)eKind - 1];
		cCookie.sprrdrCookie.sortingOrder = COOKIE_SORTINGORDER_S;
		return cCookie;
	}

	// 쿠키를 eChangeCookie 로 바꾼다. 쇼타임 목록 번호(iShowListIdx > 0)를 받으면 그 목록의 쿠키로 남긴다
	public void ChangeCookie(BM_cCookie cSelCookie, int iShowListIdx)
	{
		if (cSelCookie == null || cSelCookie.eChangeCookie == BM_eCookieKind.eCOOKIE_NONE)
			return;

		cSelCookie.eMyKind = cSelCookie.eChangeCookie;
		cSelCookie.eMyShuffleKind = cSelCookie.eChangeCookie;
		// Clearing eChangeCookie makes a repeat call return at the guard.
		cSelCookie.eChangeCookie = BM_eCookieKind.eCOOKIE_NONE;
		cSelCookie.SetSpriteRendererValue();
		cSelCookie.sprrdrCookie.sprite = m_asprCookies[(int)cSelCookie.eMyKind - 1];
		if (iShowListIdx > 0)
			cSelCookie.m_iShowListIdx = iShowListIdx;
	}

	// 쿠키 색을 iListType 색으로 바꾼다 (특수 단계는 그대로)
	public void ChangeColorCookie(int iRow, int iCol, int iListType)
	{
		BM_cCookie cSelCookie = m_acCookie[iRow, iCol];
		int iLevel = ((int)cSelCookie.eMyKind - 1) / m_iCookieColorCnt;
		// The tier is kept and only the colour changes. For example, with 5 colours kind 8 (tier
		// 1) and iListType 0 give 0 + 1 + 5 = 6.
		cSelCookie.eChangeCookie = (BM_eCookieKind)(iListType + 1 + iLevel * m_iCookieColorCnt);
		ChangeCookie(cSelCookie, -1);
	}

	// (iRow, iCol) 쿠키를 가운데로 5 x 5 안에서 같은 색 가로줄, 세로줄을 찾는다.
	// 매칭 종류(BM_eMatchingType, 없으면 0)를 돌려주고, 찾은 칸은 m_abChkMatchingBase 와 힌트(m_sCookieHint)에 남긴다.
	// iType 1 : 검사한 쿠키의 매칭 대기(iMatching)를 풀고, 매칭되면 처리(Process_Matching)까지 한다.
	// bSetting : 처음 쿠키 배치 중 (검사만)
	public int Check_CookieMathching(int iRow, int iCol, int iType, bool bSetting)
	{
		BM_cCookie cSelCookie = m_acCookie[iRow, iCol];
		if (cSelCookie == null)
			return 0;
		// iMatching is cleared before the eligibility test, so it is reset even when the method
		// returns 0.
		if (iType == 1)
			cSelCookie.iMatching = 0;
		if (!BM_IsMatchingCookie(cSelCookie))
			return 0;

		BM_eCookieColor eColor = GetCookieColor(cSelCookie.eMyKind);
		// The grid is cleared on every call so that marks from an earlier check cannot reach the
		// hint or Process_Matching.
		System.Array.Clear(m_abChkMatchingBase, 0, m_abChkMatchingBase.Length);

		int iLeft = BM_CountMatchingLine(iRow, iCol, 0, -1, eColor);
		int iRight = BM_CountMatchingLine(iRow, iCol, 0, 1, eColor);
		int iUp = BM_CountMatchingLine(iRow, iCol, -1, 0, eColor);
		int iDown = BM_CountMatchingLine(iRow, iCol, 1, 0, eColor);
		int iRowCnt = 1 + iLeft + iRight;
		int iColCnt = 1 + iUp + iDown;

		// The checked cookie sits at [2, 2], and offsets stay within -2..2 because each line count
		// stops at 2.
		if (iRowCnt >= 3)
			for (int i = -iLeft; i <= iRight; i++)
				m_abChkMatchingBase[2, 2 + i] = true;
		if (iColCnt >= 3)
			for (int i = -iUp; i <= iDown; i++)
				m_abChkMatchingBase[2 + i, 2] = true;

		int iMatchingType;
		// Order matters here. A line of five wins first, then a cross, so row 3 plus column 3 is a
		// bomb and not a basic match; fours come before threes.
		if (iRowCnt >= 5 || iColCnt >= 5)
			iMatchingType = (int)BM_eMatchingType.FIVE_MATCHIME_RAINBOW;
		else if (iRowCnt >= 3 && iColCnt >= 3)
			iMatchingType = (int)BM_eMatchingType.L_FOUR_MATCHIME_BOMB;
		else if (iRowCnt == 4)
			iMatchingType = (int)BM_eMatchingType.FOUR_ROW_MATCHIME;
		else if (iColCnt == 4)
			iMatchingType = (int)BM_eMatchingType.FOUR_COL_MATCHIME;
		else if (iRowCnt == 3 || iColCnt == 3)
			iMatchingType = (int)BM_eMatchingType.BASIC_MATCHIME_RAINBOW;
		else
			return 0;

		// The hint is overwritten only on a match; on a 0 return it keeps its previous contents.
		for (int i = 0; i < 5; i++)
			for (int j = 0; j < 5; j++)
				m_sCookieHint.abCookieHint[i, j] = m_abChkMatchingBase[i, j];

		if (iType == 1 && !bSetting)
			Process_Matching(iRow, iCol, iMatchingType, m_abChkMatchingBase);

		return iMatchingType;
	}

	// 색으로 매칭되는 쿠키 (무지개, 물방울, 블럭 쿠키, 셔플로 비운 자리는 아님)
	bool BM_IsMatchingCookie(BM_cCookie cCookie)
	{
		int iKind = (int)cCookie.eMyKind;
		return iKind > 0 && iKind < (int)BM_eCookieKind.WATERDROP && cCookie.eMyKind != BM_eCookieKind.eRAINBOW && !cCookie.bDying;
	}

	// (iRow, iCol) 에서 (iDirY, iDirX) 쪽으로 같은 색 쿠키가 몇 개 이어지는지 (최대 2개: 5 x 5 안)
	int BM_CountMatchingLine(int iRow, int iCol, int iDirY, int iDirX, BM_eCookieColor eColor)
	{
		int iCount = 0;
		for (int i = 1; i <= 2; i++)
		{
			int iY = iRow + iDirY * i;
			int iX = iCol + iDirX * i;
			if (iY < 0 || iX < 0 || iY >= m_iMapSizeH || iX >= m_iMapSizeW)
				break;
			BM_cCookie cCookie = m_acCookie[iY, iX];
			// A moving or dying cookie ends the line even when its colour matches.
			if (cCookie == null || cCookie.bMoving || !BM_IsMatchingCookie(cCookie) || GetCookieColor(cCookie.eMyKind) != eColor)
				break;
			iCount++;
		}
		return iCount;
	}

	// 특수 쿠키면 true. bExplode 이면 터질 목록(쇼타임)에 올린다 (이미 올라가 있으면 그대로)
	public bool CheckDieCookieSpecialMatching(BM_cCookie cSelCookie, bool bExplode)
	{
		int iSCookieType = GetCookieSpecialType(cSelCookie.eMyKind);
		if (iSCookieType == eSCOOKIE_NONE)
			return false;

		// m_iShowListIdx 0 means the cookie is not listed yet, so it is never listed twice.
		if (bExplode && cSelCookie.m_iShowListIdx == 0)
			BM_AddShowList(cSelCookie, -1, -1, iSCookieType);
		return true;
	}

	// 판의 모든 쿠키를 매칭 검사 대기로 (Process_GameController 가 검사)
	public void SetMatchingAllCookie()
	{
		for (int i = 0; i < m_iMapSizeH; i++)
			for (int j = 0; j < m_iMapSizeW; j++)
				if (m_acCookie[i, j] != null)
					m_acCookie[i, j].iMatching = 2;
	}

	// (iSel) 에서 (iTar) 로 가는 이동이 파이프를 지나면 쿠키를 파이프 출구로 옮겨 놓는다 (true)
	public bool BM_CheckPipeMoveCookie(BM_cCookie cMoveCookie, int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		int iDir = BM_GetBlockDir(iSelRow, iSelCol);
		int iPipeRow = iSelRow + BM_GetDirRow(iDir);
		int iPipeCol = iSelCol + BM_GetDirCol(iDir);
		if (!BM_IsInMap(iPipeRow, iPipeCol))
			return false;

		int iPipe = m_asTile[iPipeRow, iPipeCol].iD1_34;
		// Pipe number 0, or a number outside m_asPipeInfo, means there is no pipe here.
		if (iPipe <= 0 || iPipe >= m_asPipeInfo.Length)
			return false;

		int iOutRow, iOutCol;
		BM_GetMoveTarget(iSelRow, iSelCol, iDir, out iOutRow, out iOutCol);
		if (iOutRow != iTarRow || iOutCol != iTarCol)
			return false;

		m_v3SetValue.Set(m_asPipeInfo[iPipe].iPipeOutTileX * TILE_SIZE, -m_asPipeInfo[iPipe].iPipeOutTileY * TILE_SIZE, 0f);
		cMoveCookie.trCookie.localPosition = m_v3SetValue;
		return true;
	}

	// 손가락으로 쿠키 둘을 바꾼다: 이웃한 두 쿠키가 움직일 수 있을 때만 (받아들였으면 true).
	// 특수 쿠키끼리, 무지개 쿠키와 바꾸면 조합을 터뜨리고, 아니면 바꾼 뒤 매칭 검사 (없으면 되돌림: Process_GameController)
	public bool BM_Process_MoveCookie(int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		// Only an orthogonal neighbour is accepted; a diagonal move or the same cell gives a sum
		// other than 1.
		if (Mathf.Abs(iSelRow - iTarRow) + Mathf.Abs(iSelCol - iTarCol) != 1)
			return false;
		if (iTarRow < 0 || iTarCol < 0 || iTarRow >= m_iMapSizeH || iTarCol >= m_iMapSizeW)
			return false;
		if (bUserTouchingMovingCookie || m_iMoveCnt <= 0)
			return false;

		BM_cCookie cSelCookie = m_acCookie[iSelRow, iSelCol];
		BM_cCookie cTarCookie = m_acCookie[iTarRow, iTarCol];
		if (cSelCookie == null || cTarCookie == null)
			return false;
		if (!BM_IsMovingCookieTile(iSelRow, iSelCol) || !BM_IsMovingCookieTile(iTarRow, iTarCol))
			return false;
		if (!AbleCookieExplode(cSelCookie) || !AbleCookieExplode(cTarCookie))
			return false;

		Init_CookieHint();

		int iSCookieType = BM_GetSwapSpecialType(GetCookieSpecialType(cSelCookie.eMyKind), GetCookieSpecialType(cTarCookie.eMyKind));
		if (iSCookieType != eSCOOKIE_NONE)
		{
			// A special combination spends its move here, at once.
			BM_SetMoveCnt(1, false, true);
			// The entry is anchored on the rainbow cookie whenever there is one; otherwise it goes
			// on the selected cookie.
			if (GetCookieSpecialType(cSelCookie.eMyKind) == eSCOOKIE_RAINBOW || GetCookieSpecialType(cTarCookie.eMyKind) != eSCOOKIE_RAINBOW)
				BM_AddShowList(cSelCookie, iTarRow, iTarCol, iSCookieType);
			else
				BM_AddShowList(cTarCookie, iSelRow, iSelCol, iSCookieType);
			// Both cookies share the new index, so CheckDieCookieSpecialMatching will not list
			// either of them again.
			cSelCookie.m_iShowListIdx = cTarCookie.m_iShowListIdx = m_iShowtimeIndexCnt;
			return true;
		}

		iMvSelIdx2 = iSelRow;
		iMvSelIdx1 = iSelCol;
		iMvTarIdx2 = iTarRow;
		iMvTarIdx1 = iTarCol;
		bUserTouchingMovingCookie = true;

		StartCoroutine(cSelCookie.BM_TouchMoveCookie(iSelRow, iSelCol, iTarRow, iTarCol, true, true));
		StartCoroutine(cTarCookie.BM_TouchMoveCookie(iTarRow, iTarCol, iSelRow, iSelCol, false, true));
		MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(0, 0, false);
		return true;
	}

	// 바꾼 두 쿠키의 조합 (eSCOOKIE_*): 무지개와 보통 쿠키는 그 색 모두, 특수 쿠키끼리는 조합, 그 밖은 없음
	int BM_GetSwapSpecialType(int iSelType, int iTarType)
	{
		// Sorting the two types makes the result the same whichever cookie was dragged.
		int iLow = Mathf.Min(iSelType, iTarType);
		int iHigh = Mathf.Max(iSelType, iTarType);
		if (iHigh == eSCOOKIE_RAINBOW)
		{
			switch (iLow)
			{
				case eSCOOKIE_NONE: return eSCOOKIE_RAINBOW;
				case eSCOOKIE_3X3: return eSCOOKIE_3X3_RAINBOW;
				case eSCOOKIE_RAINBOW: return eSCOOKIE_RAINBOW_RAINBOW;
				default: return eSCOOKIE_ROWCOL_RAINBOW;
			}
		}
		if (iLow == eSCOOKIE_NONE)
			return eSCOOKIE_NONE;
		if (iHigh == eSCOOKIE_3X3)
			return iLow == eSCOOKIE_3X3 ? eSCOOKIE_3X3_3X3 : eSCOOKIE_ROWCOL_3X3;
		return eSCOOKIE_ROW_COL;
	}

	// 쿠키가 흐름 방향 (막히면 옆 아래 대각선) 의 빈 칸으로 떨어지기 시작한다 (BM_cCookie.IsMoveNextTileCookie 와 같은 차례)
	public bool BM_Process_AutoMove(int iRow, int iCol)
	{
		// A cookie must be present at (iRow, iCol).
		if (m_acCookie[iRow, iCol].bMoving)	// 매칭으로 가운데로 날아가는 중 (BM_ShowtimeMoveCookie)
			return false;

		int iDir = BM_GetBlockDir(iRow, iCol);
		int iTarRow, iTarCol;
		BM_GetMoveTarget(iRow, iCol, iDir, out iTarRow, out iTarCol);
		if (!BM_IsEmptyCookieTile(iTarRow, iTarCol))
		{
			int iSide = 0;
			for (; iSide < 2; iSide++)
			{
				int iSideDir = GetSideDirMoving(iDir, iSide);
				iTarRow = iRow + BM_GetDirRow(iSideDir);
				iTarCol = iCol + BM_GetDirCol(iSideDir);
				if (BM_IsEmptyCookieTile(iTarRow, iTarCol) && (IsSpawnTileLine(iTarRow, iTarCol) <= 0 || CanMoveCookieTile(iRow, iCol, iTarRow, iTarCol)))
					break;
			}
			// iSide reaches 2 only when both side directions failed.
			if (iSide == 2)
				return false;
		}

		BM_cCookie cCookie = m_acCookie[iRow, iCol];
		// The source cell is emptied before the move starts, so it already reads as empty to the
		// next cookie or spawn check.
		m_acCookie[iRow, iCol] = null;
		cCookie.BM_AutoMoveCookie(iRow, iCol, iTarRow, iTarCol);
		lMovingCookie.Add(cCookie);
		return true;
	}

	// 비어 있는 스폰 칸이면 흐름 위 (판 밖) 에 새 쿠키를 만들어 들여보낸다. bSpawn 이 아니면 들여보낼 수 있는지만 본다
	public bool Process_SpawnBlock(int iRow, int iCol, bool bSpawn)
	{
		if (!BM_IsSpawnFromTile(iRow, iCol) || !BM_IsEmptyCookieTile(iRow, iCol) || abSpawnStop[iCol])
			return false;
		if (!bSpawn)
			return true;

		// i1W_34 is 1-based; a value of 0 would index row -1 of the ratio table.
		int iSpawnIndex = m_asTile[iRow, iCol].i1W_34 - 1;
		int iDir = BM_GetBlockDir(iRow, iCol);
		// The new cookie starts one tile upstream of the spawn cell, so it slides in along the
		// flow.
		int iFromRow = iRow - BM_GetDirRow(iDir);
		int iFromCol = iCol - BM_GetDirCol(iDir);

		// 스폰 비율 (aiRatio 는 색마다 %)
		int iRand = UnityEngine.Random.Range(0, 100);
		int iKind = 1;
		for (int k = 0; k < m_iCookieColorCnt + 1; k++)
		{
			iRand -= m_sSpawnRatio.aiRatio[iSpawnIndex, k];
			if (m_sSpawnRatio.aiRatio[iSpawnIndex, k] > 0)
				iKind = k + 1;
			if (iRand < 0)
				break;
		}

		// 물방울 스테이지: 판이 멈췄을 때 물방울이 모자라면 (_InsertWaterDrop) 다음에 들어오는 것이 물방울
		if (_InsertWaterDrop)
		{
			_InsertWaterDrop = false;
			_WaterDropCount++;
			iKind = (int)BM_eCookieKind.WATERDROP;
		}

		BM_cCookie cCookie = BM_NewCookie(iFromRow, iFromCol, (BM_eCookieKind)iKind);
		cCookie.iSpawnIndex = iSpawnIndex;
		cCookie.BM_AutoMoveCookie(iFromRow, iFromCol, iRow, iCol);
		lMovingCookie.Add(cCookie);
		return true;
	}

	int m_iShowtimeIndexCnt;

	// 특수 쿠키 터뜨리기 목록에 올린다 (iTarRow, iTarCol : 같이 바꾼 쿠키, 없으면 -1)
	public void BM_AddShowList(BM_cCookie cSelCookie, int iTarRow, int iTarCol, int iSCookieType)
	{
		_sShowtimeExplode sShowtime = new _sShowtimeExplode();
		// The counter is pre-incremented, so indexes start at 1 and 0 stays free to mean "not
		// listed".
		sShowtime.iShowtimeIndex = ++m_iShowtimeIndexCnt;
		sShowtime.iSCookieType = iSCookieType;
		sShowtime.iIdxY = cSelCookie.iRow;
		sShowtime.iIdxX = cSelCookie.iCol;
		sShowtime.iTarIdxY = iTarRow;
		sShowtime.iTarIdxX = iTarCol;
		cSelCookie.m_iShowListIdx = sShowtime.iShowtimeIndex;
		lShowtimeExplode.Add(sShowtime);
	}

	public void BM_DeleteShowList(int iShowtimeIndex)
	{
		lShowtimeExplode.RemoveAll(s => s.iShowtimeIndex == iShowtimeIndex);
	}

	public void BM_SetMoveCnt(int iCount, bool bAdd, bool bShow)
	{
		// The count never goes below 0.
		m_iMoveCnt += bAdd ? iCount : -iCount;
		if (m_iMoveCnt < 0)
			m_iMoveCnt = 0;
		if (bShow)
			MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetLbMoveCount(m_iMoveCnt);
	}

	// 판이 멈췄을 때: 미션을 다 했으면 성공 연출 (Invoke_WaitGameEnd1), 이동 횟수를 다 썼으면 실패 팝업.
	// PVP 는 미션을 다 하면 다음 PVP 스테이지 (showtime 18); 세 번째 뒤의 끝은 BattleManager 의 EndGame 패킷이 낸다.
	// 이동 횟수를 다 쓰면 포기 (BTN_DropGame 처럼)
	public void BM_CheckGameEnd()
	{
		// m_bCheckGameEnd makes the success and PVP end paths run only once.
		if (m_bCheckGameEnd || iGameEnd != 0)
			return;

		if (_PVPMode)
		{
			// BossFight never ends by mission count here, only by running out of moves.
			if (m_iMissionKind != (int)KindAIData.AIData_EnumConceptKind.BossFight && m_iMaxMissionCnt <= 0)
			{
				// PVP stages 0 and 1 move on with showtime 18; stage 2 or later only sets the
				// flag.
				m_bCheckGameEnd = _PVPStageProcess >= 2;
				if (!m_bCheckGameEnd)
					BM_SetShowtime(18, true);
			}
			else if (m_iMoveCnt <= 0)
			{
				m_bCheckGameEnd = true;
				ISingleton<BattleManager>.Instant.SetEndGame(false);
			}
			return;
		}

		if (m_iMissionKind != (int)KindAIData.AIData_EnumConceptKind.BossFight && m_iMaxMissionCnt <= 0)
		{
			m_bCheckGameEnd = true;
			// Invoke looks the method up by name, so renaming Invoke_WaitGameEnd1 breaks this call
			// without a compile error.
			Invoke("Invoke_WaitGameEnd1", 0.5f);
		}
		else if (m_iMoveCnt <= 0)
		{
			// The failure path clears bPlayGame and leaves m_bCheckGameEnd unset.
			bPlayGame = false;
			StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoSurrenderGame());
		}
	}
}
