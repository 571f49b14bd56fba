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
		return (BM_eCookieColor)((iKind + m_iCookieColorCnt) % m_iCookieColorCnt);
	}

	// 특수 쿠키 단계: eSCOOKIE_ROW(가로), eSCOOKIE_COL(세로), eSCOOKIE_3X3, eSCOOKIE_RAINBOW, 보통 쿠키는 eSCOOKIE_NONE
	public int GetCookieSpecialType(BM_eCookieKind eKind)
	{
		if (eKind == BM_eCookieKind.eRAINBOW)
			return eSCOOKIE_RAINBOW;
		if ((int)eKind < 1 || (int)eKind >= (int)BM_eCookieKind.eRAINBOW)
			return eSCOOKIE_NONE;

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
		GameObject goCookie = m_opCookie.OPool_NewItem();
		BM_cCookie cCookie = goCookie.GetComponent<BM_cCookie>();

		goCookie.transform.parent = trCookieRoot;
		m_v3SetValue.Set(1f, 1f, 1f);
		goCookie.transform.localScale = m_v3SetValue;
		m_v3SetValue.Set(iCol * TILE_SIZE, -iRow * TILE_SIZE, 0f);
		goCookie.transform.localPosition = m_v3SetValue;
		goCookie.tag = "Cookie";

		cCookie.iRow = iRow;
		cCookie.iCol = iCol;
		cCookie.iTileSize = TILE_SIZE;
		cCookie.eMyKind = eKind;
		cCookie.eMyShuffleKind = eKind;
		cCookie.SetSpriteRendererValue();
		cCookie.sprrdrCookie.sprite = m_asprCookies[(int)eKind - 1];
		cCookie.sprrdrCookie.sortingOrder = -7499;

		m_acCookie[iRow, iCol] = cCookie;
	}

	public void ChangeCookie(BM_cCookie cSelCookie, int iShowListIdx)
	{
		throw new System.NotImplementedException();
	}

	public void ChangeColorCookie(int iRow, int iCol, int iListType)
	{
		throw new System.NotImplementedException();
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
		if (iType == 1)
			cSelCookie.iMatching = 0;
		if (!BM_IsMatchingCookie(cSelCookie))
			return 0;

		BM_eCookieColor eColor = GetCookieColor(cSelCookie.eMyKind);
		System.Array.Clear(m_abChkMatchingBase, 0, m_abChkMatchingBase.Length);

		int iLeft = BM_CountMatchingLine(iRow, iCol, 0, -1, eColor);
		int iRight = BM_CountMatchingLine(iRow, iCol, 0, 1, eColor);
		int iUp = BM_CountMatchingLine(iRow, iCol, -1, 0, eColor);
		int iDown = BM_CountMatchingLine(iRow, iCol, 1, 0, eColor);
		int iRowCnt = 1 + iLeft + iRight;
		int iColCnt = 1 + iUp + iDown;

		if (iRowCnt >= 3)
			for (int i = -iLeft; i <= iRight; i++)
				m_abChkMatchingBase[2, 2 + i] = true;
		if (iColCnt >= 3)
			for (int i = -iUp; i <= iDown; i++)
				m_abChkMatchingBase[2 + i, 2] = true;

		int iMatchingType;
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
			if (cCookie == null || cCookie.bMoving || !BM_IsMatchingCookie(cCookie) || GetCookieColor(cCookie.eMyKind) != eColor)
				break;
			iCount++;
		}
		return iCount;
	}

	public bool CheckDieCookieSpecialMatching(BM_cCookie cSelCookie, bool bExplode)
	{
		throw new System.NotImplementedException();
	}

	public void SetMatchingAllCookie()
	{
		throw new System.NotImplementedException();
	}

	public bool BM_CheckPipeMoveCookie(BM_cCookie cMoveCookie, int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_Process_MoveCookie(int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_Process_AutoMove(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool Process_SpawnBlock(int iRow, int iCol, bool bSpawn)
	{
		throw new System.NotImplementedException();
	}

	public void BM_AddShowList(BM_cCookie cSelCookie, int iTarRow, int iTarCol, int iSCookieType)
	{
		throw new System.NotImplementedException();
	}

	public void BM_DeleteShowList(int iShowtimeIndex)
	{
		throw new System.NotImplementedException();
	}

	public void BM_SetMoveCnt(int iCount, bool bAdd, bool bShow)
	{
		throw new System.NotImplementedException();
	}

	public void BM_CheckGameEnd()
	{
		throw new System.NotImplementedException();
	}
}
