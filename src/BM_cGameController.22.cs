using UnityEngine;
using System.Collections;

//-------------------------------------------
// 게임 컨트롤러 - 터치, 아이템, 캐릭터, 미션
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//-------------------------------------------
	// 터치 / 아이템
	//-------------------------------------------
	public void BM_PressBlock(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public void BM_PressItemBlock(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public void BM_BtnItem(int iItemIdx, Vector3 v3BtnPos)
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 캐릭터 / 보스
	//-------------------------------------------
	public void BM_InitIngameCharInfo()
	{
		throw new System.NotImplementedException();
	}

	public void BM_SetBossLanding()
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 코루틴
	//-------------------------------------------
	public IEnumerator BM_CoStartInGameEf(int iKind, BM_cCookie cCookie, int iRow = -1, int iCol = -1, int iPosX = 0, int iPosY = 0,
		float fDelayTime = 0f, float fWaitTime = 0f, int iValue = 0, float fValue = 0f)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoStartCharEf(int iKind, int iCharIdx, int iDir, int iTileRow, int iTileCol, float fPosX, float fPosY,
		float fTarX = 0f, float fTarY = 0f, float fDelayTime = 0f, float fWaitTime = 0f, float fValue = 0f, GameObject goTarget = null)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoFlyCookie(GameObject goFly, BM_cCookie cCookie, int iValue, int iFlyStyle, int iSize, int iScoreGap, float fTarX, float fTarY)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoiSpawnStop(int iRow, int iCol, float fTime)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoRainbowChangeCookie(int iIdx, float fDelayTime)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_coSetMixMilkFnCombine(int iRow, int iCol)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcessCharSkill(int iCharIdx, int iKind, float fTime)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcessCharBossSkill()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_ExplodeSpecialCookie()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_Milk()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_SaveDuck()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_MixDuck()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_CollectCookie()
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator BM_CoProcess_WaterDrop()
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// Invoke("...") 대상
	//-------------------------------------------
	void BM_InvBossSkillBgBlack()
	{
		throw new System.NotImplementedException();
	}

	void InvDelayBM_CheckMapTimeAttack()
	{
		throw new System.NotImplementedException();
	}

	void MovingMapDelay()
	{
		throw new System.NotImplementedException();
	}
}
