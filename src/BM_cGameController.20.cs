using UnityEngine;
using System.Collections;

//-------------------------------------------
// 게임 컨트롤러 - 타일 검사, 방향, 계산, 블럭 / 맵
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//-------------------------------------------
	// 타일 검사
	//-------------------------------------------
	public bool BM_IsBlockTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsCookieTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsMovingCookieTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsBatchCookieTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsSpawnFromTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsMovingMilkTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsPipeImgTile(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public int BM_IsPuzzleImgTile(int iLayer, int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_IsCanMirrorTile(int iRow, int iCol, _sTileInfo sBaseInfo)
	{
		throw new System.NotImplementedException();
	}

	public int IsSpawnTileLine(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool IsComingCookie(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_CanComingCookie(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool CanMoveCookieTile(int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_CheckScopeUserTouch(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public bool BM_CheckDontTouch()
	{
		throw new System.NotImplementedException();
	}

	public bool BM_CheckMilk(int iRow, int iCol, int iDir)
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 방향
	//-------------------------------------------
	public int BM_GetBlockDir(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public int BM_GetBlockBackDir(int iDir, int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public int BM_GetSimpleBackDir(int iDir)
	{
		throw new System.NotImplementedException();
	}

	public int GetSideDirMoving(int iDir, int iSide)
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 계산
	//-------------------------------------------
	public float BM_DistSquared(float fX1, float fY1, float fX2, float fY2)
	{
		throw new System.NotImplementedException();
	}

	public float BM_GetDegree2Point(float fY, float fX)
	{
		throw new System.NotImplementedException();
	}

	public float BM_GetSCTFunc(int iKind, float fDegree)
	{
		throw new System.NotImplementedException();
	}

	public float BM_RadiusOverlapCircleRect(int iKind, float fX, float fY, float fcX, float fcY)
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 블럭 / 맵
	//-------------------------------------------
	public void BM_SetBlockImg(int iRow, int iCol, int iLayer, Sprite sprImg)
	{
		throw new System.NotImplementedException();
	}

	public void BM_MapCameraSetPos(int iPosX, int iPosY)
	{
		throw new System.NotImplementedException();
	}

	public void BM_SettingPuzData(int iRow, int iCol, int iPuzzleOrder, int iPuzzleIdx, int iPuzRootIdx, int iPuzDir)
	{
		throw new System.NotImplementedException();
	}

	public void BM_CreateMilkObject(int iRow, int iCol, int iMilkIdx)
	{
		throw new System.NotImplementedException();
	}

	public void BM_RemoveMilk(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}
}
