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
	// 돌 퍼즐: 누른 칸이 속한 돌 (가운데 칸: BM_GetCenPosStonePuzObj) 을 골라 둔다 (BM_cBlockTouch 가 끌어 옮기고, 다시 떼면 놓는다)
	public void BM_PressBlock(int iRow, int iCol)
	{
		int iStone = m_asTile[iRow, iCol].i4B_123;
		if (iStone < 401 || iStone > 415)
			return;

		int iCenX = BM_GetCenPosStonePuzObj(iStone, iRow, iCol, 0);
		int iCenY = BM_GetCenPosStonePuzObj(iStone, iRow, iCol, 1);
		for (int i = 0; i < m_lStonePuzObjInfo.Count; i++)
		{
			if (m_lStonePuzObjInfo[i].ix == iCenX && m_lStonePuzObjInfo[i].iy == iCenY)
			{
				m_iStoneSelIdx = i;
				m_iStoneSelObjIdx = m_lStonePuzObjInfo[i].iStoneObjIdx;
				return;
			}
		}
	}

	// 아이템을 고른 뒤 누른 쿠키: 0 "One" (포크) 은 그 쿠키를, 1 "Cross" (벨) 는 그 가로줄과 세로줄을 (특수 쿠키 가로 + 세로 조합처럼) 터뜨린다.
	// 아이템 하나를 쓰고 저장한다. 빈 자리는 매칭 뒤처럼 떨어지고 채워진다 (Process_GameController)
	public void BM_PressItemBlock(int iRow, int iCol)
	{
		BM_cCookie cCookie = m_acCookie[iRow, iCol];
		if (m_iItemState != 1 || !AbleCookieExplode(cCookie))
			return;

		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		if (m_iItemIndex == (int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL)
		{
			StartCoroutine(BM_CoStartInGameEf(92, cCookie));
			BM_AddShowList(cCookie, -1, -1, eSCOOKIE_ROW_COL);
			cApp.sUserInfo.iCrossItem--;
			MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, cApp.sUserInfo.iCrossItem);
		}
		else
		{
			StartCoroutine(BM_CoStartInGameEf(88, cCookie));
			DieCookie(1, cCookie);
			cApp.sUserInfo.iSingleItem--;
			MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, cApp.sUserInfo.iSingleItem);
		}
		cApp.SaveFile();
		BM_ItemShowEfDestoryFnCombine();
	}

	// 아이템 버튼 (BM_cUI_Ingame.OpenItempPopup: 0 "One", 1 "Cross"): 남은 것이 있으면 쿠키를 고르게 하고 (m_iItemState), 같은 버튼을 다시 누르면 그만둔다.
	// 남은 것이 없으면 구매 창
	public void BM_BtnItem(int iItemIdx, Vector3 v3BtnPos)
	{
		if (BM_CheckDontTouch())
			return;
		if (m_iItemState == 1)
		{
			bool bSameItem = m_iItemIndex == iItemIdx;
			BM_ItemShowEfDestoryFnCombine();
			if (bSameItem)
				return;
		}

		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		int iCount = (iItemIdx == (int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL) ? cApp.sUserInfo.iCrossItem : cApp.sUserInfo.iSingleItem;
		if (iCount <= 0)
		{
			MonoSingleton<BM_cUI_Ingame>.Instance.OpenItemBuyPopup(iItemIdx);
			return;
		}

		m_iItemState = 1;
		m_iItemIndex = iItemIdx;
		if (m_agoIngameEffect[93] != null)
		{
			m_goItemSelEf = Instantiate(m_agoIngameEffect[93]);
			m_goItemSelEf.transform.position = v3BtnPos;
		}
		m_goBgBlack.SetActive(true);
		m_goItemUseText.SetActive(true);
		m_goItemUseText.GetComponent<UILabel>().text = cApp.GetLangString(iItemIdx == (int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL ? 33 : 31);
	}

	//-------------------------------------------
	// 캐릭터 / 보스
	//-------------------------------------------
	// 인게임 캐릭터 기준점 (눈, 중심, 스킬 1, 스킬 2): 캐릭터 이미지 안의 위치
	public void BM_InitIngameCharInfo()
	{
		m_asIngameCharPosInfo.v2CharPosEye = new Vector2(0f, 40f);
		m_asIngameCharPosInfo.v2CharPosCenter = Vector2.zero;
		m_asIngameCharPosInfo.v2CharPosSkill1 = new Vector2(-40f, 20f);
		m_asIngameCharPosInfo.v2CharPosSkill2 = new Vector2(40f, 20f);
	}

	public void BM_SetBossLanding()
	{
		throw new System.NotImplementedException();
	}

	//-------------------------------------------
	// 코루틴
	//-------------------------------------------
	// 인게임 이펙트 (m_agoIngameEffect[iKind]): fDelayTime 뒤에 쿠키 자리 (쿠키가 없으면 iPosX, iPosY) 에 띄우고
	// fWaitTime (없으면 EF_SHOW_TIME) 뒤에 지운다
	public IEnumerator BM_CoStartInGameEf(int iKind, BM_cCookie cCookie, int iRow = -1, int iCol = -1, int iPosX = 0, int iPosY = 0,
		float fDelayTime = 0f, float fWaitTime = 0f, int iValue = 0, float fValue = 0f)
	{
		if (fDelayTime > 0f)
			yield return new WaitForSeconds(fDelayTime);

		if (m_agoIngameEffect[iKind] == null)
			yield break;

		m_v3SetValue.Set(iPosX, iPosY, 0f);
		if (cCookie != null)
			m_v3SetValue = cCookie.transform.localPosition;
		BM_ShowEffect(m_agoIngameEffect[iKind], trEtc, m_v3SetValue, fWaitTime);
	}

	// 캐릭터 이펙트 (m_agoCharEffect[iKind]): 캐릭터 카메라의 (fPosX, fPosY) 에
	public IEnumerator BM_CoStartCharEf(int iKind, int iCharIdx, int iDir, int iTileRow, int iTileCol, float fPosX, float fPosY,
		float fTarX = 0f, float fTarY = 0f, float fDelayTime = 0f, float fWaitTime = 0f, float fValue = 0f, GameObject goTarget = null)
	{
		if (fDelayTime > 0f)
			yield return new WaitForSeconds(fDelayTime);

		if (m_agoCharEffect[iKind] == null)
			yield break;

		BM_ShowEffect(m_agoCharEffect[iKind], trCharCam, new Vector3(fPosX, fPosY, 0f), fWaitTime);
	}

	public const float EF_SHOW_TIME = 1f;

	void BM_ShowEffect(GameObject goEffect, Transform trParent, Vector3 v3Pos, float fShowTime)
	{
		GameObject goEf = Instantiate(goEffect, trParent);
		goEf.transform.localPosition = v3Pos;
		Destroy(goEf, fShowTime > 0f ? fShowTime : EF_SHOW_TIME);
	}

	public IEnumerator BM_CoFlyCookie(GameObject goFly, BM_cCookie cCookie, int iValue, int iFlyStyle, int iSize, int iScoreGap, float fTarX, float fTarY)
	{
		throw new System.NotImplementedException();
	}

	// 특수 쿠키가 터지는 동안 그 줄 (열) 의 스폰을 멈춘다
	public IEnumerator BM_CoiSpawnStop(int iRow, int iCol, float fTime)
	{
		if (iCol < 0 || iCol >= abSpawnStop.Length)
			yield break;

		abSpawnStop[iCol] = true;
		yield return new WaitForSeconds(fTime);
		abSpawnStop[iCol] = false;
	}

	// 무지개 조합으로 특수 쿠키가 된 쿠키들(같은 쇼타임 번호)을 fDelayTime 뒤에 터뜨린다
	public IEnumerator BM_CoRainbowChangeCookie(int iIdx, float fDelayTime)
	{
		int iShowtimeIndex = lShowtimeExplode[iIdx].iShowtimeIndex;

		yield return new WaitForSeconds(fDelayTime);

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				BM_cCookie cCookie = m_acCookie[i, j];
				if (cCookie == null || cCookie.bDying || cCookie.m_iShowListIdx != iShowtimeIndex)
					continue;
				cCookie.m_iShowListIdx = 0;
				CheckDieCookieSpecialMatching(cCookie, true);
			}
		}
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

	// 터질 목록(lShowtimeExplode)에서 아직 시작하지 않은 것을 하나씩 터뜨린다
	public IEnumerator BM_CoProcess_ExplodeSpecialCookie()
	{
		while (true)
		{
			for (int i = 0; i < lShowtimeExplode.Count; i++)
			{
				if (!lShowtimeExplode[i].bExplodeStart)
				{
					BM_CalExplodeSpecialCookie(i);
					break;
				}
			}
			yield return null;
		}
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
		while (true)
		{
			BM_CheckMissionEnd();
			yield return null;
		}
	}

	// 모으기 미션: 판에서 깨진 보통 쿠키를 미션 칸으로 날려 센다 (OPool_RemoveCookieItem 이 알려준다)
	public void BM_CollectDieCookie(BM_cCookie cCookie)
	{
		if (m_iMissionKind != (int)KindAIData.AIData_EnumConceptKind.CollectCookie || !cCookie.bDying || iGameEnd != 0)
			return;
		if (GetCookieSpecialType(cCookie.eMyKind) != eSCOOKIE_NONE || (int)cCookie.eMyKind >= (int)BM_eCookieKind.eRAINBOW || m_aiCurMissionCnt[m_iIngameMapNum] <= 0)
			return;
		// PVP: 이 스테이지의 몫을 다 날렸으면 (ProcessStage 가 다음 스테이지로 넘겼으면) 더 날리지 않는다
		if (_PVPMode && ISingleton<BattleManager>.Instant._Player0.PlayStage > _PVPStageProcess)
			return;

		Vector3 v3FlyToTarget;
		GameObject goUIMission = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, (int)cCookie.eMyKind - 1, m_iIngameMapNum, true, false);
		goUIMission.layer = LAYER_UI;
		goUIMission.transform.localPosition = new Vector3(BM_PosCookie2Char(0, cCookie.iCol, 0f), BM_PosCookie2Char(1, cCookie.iRow, 0f), 0f);
		StartCoroutine(BM_CoFlyUIObject(goUIMission, (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE, m_iIngameMapNum, 1, 1, 1f / 3f, v3FlyToTarget.x, v3FlyToTarget.y));
	}

	// 미션 스테이지: 판이 멈추면 끝났는지 본다 (보스전의 BM_Process_Boss 와 같은 조건)
	void BM_CheckMissionEnd()
	{
		if (bPlayGame && Check_DontMoveCookie(9) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0 && !m_bCheckGameEnd && !m_bShowMission)
			BM_CheckGameEnd();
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

	// 이 맵이 시간 제한 (컨셉 시간) 맵인지
	void InvDelayBM_CheckMapTimeAttack()
	{
		m_bTimeAttack = m_fMaxConceptTime > 0f;
	}

	void MovingMapDelay()
	{
		throw new System.NotImplementedException();
	}
}
