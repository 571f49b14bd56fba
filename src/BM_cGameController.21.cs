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
	public BM_eCookieColor GetCookieColor(BM_eCookieKind eKind)
	{
		throw new System.NotImplementedException();
	}

	public int GetCookieSpecialType(BM_eCookieKind eKind)
	{
		throw new System.NotImplementedException();
	}

	public void BM_CreateCookie(int iRow, int iCol, BM_eCookieKind eKind)
	{
		throw new System.NotImplementedException();
	}

	public void ChangeCookie(BM_cCookie cSelCookie, int iShowListIdx)
	{
		throw new System.NotImplementedException();
	}

	public void ChangeColorCookie(int iRow, int iCol, int iListType)
	{
		throw new System.NotImplementedException();
	}

	public int Check_CookieMathching(int iRow, int iCol, int iType, bool bSetting)
	{
		throw new System.NotImplementedException();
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
