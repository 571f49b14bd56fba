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
		// m_iItemState 1 means an item button was pressed and a cookie is awaited. Cookies that
		// cannot explode are ignored, and no item is used.
		if (m_iItemState != 1 || !AbleCookieExplode(cCookie))
			return;

		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		if (m_iItemIndex == (int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL)
		{
			StartCoroutine(BM_CoStartInGameEf(92, cCookie));
			BM_AddShowList(cCookie, -1, -1, eSCOOKIE_ROW_COL);
			// The count is lowered here, before SaveFile below.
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
		// This leaves item selection mode, whichever item was used.
		BM_ItemShowEfDestoryFnCombine();
	}

	// 아이템 버튼 (BM_cUI_Ingame.OpenItempPopup: 0 "One", 1 "Cross"): 남은 것이 있으면 쿠키를 고르게 하고 (m_iItemState), 같은 버튼을 다시 누르면 그만둔다.
	// 남은 것이 없으면 구매 창
	public void BM_BtnItem(int iItemIdx, Vector3 v3BtnPos)
	{
		if (BM_CheckDontTouch())
			return;
		// Pressing any item button while selecting cancels the current selection. The same button
		// stops there; a different one goes on to select the new item.
		if (m_iItemState == 1)
		{
			bool bSameItem = m_iItemIndex == iItemIdx;
			BM_ItemShowEfDestoryFnCombine();
			if (bSameItem)
				return;
		}

		BM_cAppController cApp = MonoSingleton<BM_cAppController>.Instance;
		int iCount = (iItemIdx == (int)BM_eItemCode.eHORIZONTAL_OR_VERTICAL) ? cApp.sUserInfo.iCrossItem : cApp.sUserInfo.iSingleItem;
		// With none left, selection stays off and only the buy popup opens.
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

	// 보스가 등장 애니메이션을 마치고 내려앉았을 때 (등장 애니메이션의 이벤트 BM_cAnimCharacter.BM_BossAppear): 서서 체력 게이지를 보인다
	public void BM_SetBossLanding()
	{
		BM_cAnimCharacter cBoss = sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>();
		cBoss.eCharAnimState = BM_eCharAnimState.eIDLE;
		cBoss.SetGaugeBar(sIngameBossChar.iBossGage, sIngameBossChar.iBossMaxGage);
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

		// The delay is waited out first. A missing effect then ends quietly.
		if (m_agoIngameEffect[iKind] == null)
			yield break;

		m_v3SetValue.Set(iPosX, iPosY, 0f);
		// A cookie's position takes priority over iPosX and iPosY.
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
		// A show time of 0 or less falls back to EF_SHOW_TIME.
		Destroy(goEf, fShowTime > 0f ? fShowTime : EF_SHOW_TIME);
	}

	// 보스전: 깨진 쿠키 (BM_BossCharGetDamage), 밀크가 터뜨린 폭탄 (BM_CheckBoom) 이 보스에게 날아가 닿으면 iScoreGap 만큼 체력을 깎는다.
	// 체력이 다 깎이면 보스가 쓰러지고 (m_bBossDie), 판이 멈추면 BM_Process_Boss 가 승리로 끝낸다
	public IEnumerator BM_CoFlyCookie(GameObject goFly, BM_cCookie cCookie, int iValue, int iFlyStyle, int iSize, int iScoreGap, float fTarX, float fTarY)
	{
		m_bShowMission = true;
		// m_bShowMission holds off BM_CheckMissionEnd while the cookie is in flight, so the game
		// cannot end before the damage lands.
		yield return StartCoroutine(BM_CoFlyUIObject(goFly, (int)BM_eIngameScoreEf.IN_GAME_END_PLUS_MINUS_MISSION_SCORE, iValue, iFlyStyle, iSize, 1f, fTarX, fTarY));
		m_bShowMission = false;
		m_opCookie.OPool_RemoveItem(goFly);

		// Hits arriving after the boss fell or the game ended do nothing.
		if (m_bBossDie || iGameEnd != 0)
			yield break;

		// The gauge is clamped at 0. A gauge of 30 hit for 50 becomes 0.
		sIngameBossChar.iBossGage = Mathf.Max(0, sIngameBossChar.iBossGage - iScoreGap);
		BM_cAnimCharacter cBoss = sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<BM_cAnimCharacter>();
		cBoss.SetGaugeBar(sIngameBossChar.iBossGage, sIngameBossChar.iBossMaxGage);
		StartCoroutine(BM_CoStartCharEf(45, -1, 0, 0, 0, fTarX, fTarY));

		if (sIngameBossChar.iBossGage > 0)
		{
			// A skill animation is not replaced by the hit animation.
			if (!sIngameBossChar.bUsingSkill)
				cBoss.eCharAnimState = BM_eCharAnimState.eHIT;
			yield break;
		}

		m_bBossDie = true;
		StartCoroutine(BM_CoStartCharEf(47, -1, 0, 0, 0, fTarX, fTarY));
		cBoss.eCharAnimState = BM_eCharAnimState.eDIE;
	}

	// 특수 쿠키가 터지는 동안 그 줄 (열) 의 스폰을 멈춘다
	public IEnumerator BM_CoiSpawnStop(int iRow, int iCol, float fTime)
	{
		// Only the column is used. A column outside abSpawnStop is ignored.
		if (iCol < 0 || iCol >= abSpawnStop.Length)
			yield break;

		abSpawnStop[iCol] = true;
		yield return new WaitForSeconds(fTime);
		abSpawnStop[iCol] = false;
	}

	// 무지개 조합으로 특수 쿠키가 된 쿠키들(같은 쇼타임 번호)을 fDelayTime 뒤에 터뜨린다
	public IEnumerator BM_CoRainbowChangeCookie(int iIdx, float fDelayTime)
	{
		// The showtime number is read before the wait. Cookies are then matched by that number,
		// not by iIdx.
		int iShowtimeIndex = lShowtimeExplode[iIdx].iShowtimeIndex;

		yield return new WaitForSeconds(fDelayTime);

		for (int i = 0; i < m_iMapSizeH; i++)
		{
			for (int j = 0; j < m_iMapSizeW; j++)
			{
				BM_cCookie cCookie = m_acCookie[i, j];
				if (cCookie == null || cCookie.bDying || cCookie.m_iShowListIdx != iShowtimeIndex)
					continue;
				// The number is cleared so that a cookie is not picked up again by the same group.
				cCookie.m_iShowListIdx = 0;
				CheckDieCookieSpecialMatching(cCookie, true);
			}
		}
	}

	// 퍼지던 밀크가 다른 밀크를 만난 칸 (BM_SpreadMilk, 파이프의 밀크): 섞여서 목표 밀크 (m_iCurSucMilkIndex) 로 굳는다.
	// 섞이는 동안 (m_bCheckMixMilk) 밀크는 다른 밀크 위로 퍼지지 않는다
	public IEnumerator BM_coSetMixMilkFnCombine(int iRow, int iCol)
	{
		m_bCheckMixMilk = true;
		StartCoroutine(BM_CoStartInGameEf(112, null, iRow, iCol, iCol * TILE_SIZE, -iRow * TILE_SIZE));
		yield return new WaitForSeconds(EF_SHOW_TIME);

		// Without a target milk (index 0), the tile's milk is left as it was.
		if (m_iCurSucMilkIndex > 0)
		{
			BM_RemoveMilk(iRow, iCol);
			m_asTile[iRow, iCol].i3K_1 = m_iCurSucMilkIndex;
			BM_CreateMilkObject(iRow, iCol, 1);
		}
		m_bCheckMixMilk = false;
	}

	// 스킬의 한 단계가 fTime 뒤에 끝난다 (iCharIdx -1 : 보스, BM_CoStartBossCharSkill).
	// iKind -1 : 기 모으기가 끝나 스킬 이미지가 다음 장으로, 0 : 스킬이 끝나 보스가 서고 판을 다시 만질 수 있다
	public IEnumerator BM_CoProcessCharSkill(int iCharIdx, int iKind, float fTime)
	{
		yield return new WaitForSeconds(fTime);

		BM_cAnimCharacter cBoss = sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>();
		// The charge step (-1) does not clear bUsingSkill. Only the final step ends the skill and
		// gives the board back.
		if (iKind == -1)
		{
			cBoss.iSkill_ImgIndex = 1;
			yield break;
		}

		sIngameBossChar.bUsingSkill = false;
		if (!m_bBossDie)
			cBoss.eCharAnimState = BM_eCharAnimState.eIDLE;
	}

	// 보스전: 유저가 그 페이즈의 스킬 간격 (arriSNum 의 백의 자리 위, 0 이면 스킬 없음) 만큼 움직일 때마다 판이 멈추면 보스가 스킬을 쓴다
	// (BM_CoStartBossCharSkill 에 스킬이 있는 보스는 C000 뿐: 다른 보스의 간격은 0)
	public IEnumerator BM_CoProcessCharBossSkill()
	{
		int iSkillMoveCnt = m_iMoveCnt;
		while (true)
		{
			yield return null;

			if (!bPlayGame || sIngameBossChar.goCharacter == null || m_bBossDie || sIngameBossChar.bUsingSkill || iGameEnd != 0 || m_bCheckGameEnd)
				continue;
			// Interval 1250 / 100 = 12 moves.
			int iInterval = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] / 100;
			// The moves are counted as the drop in m_iMoveCnt since the last skill. With 30 moves
			// at the last skill and an interval of 12, the next fires at 18, once the board has
			// stopped.
			if (iInterval <= 0 || iSkillMoveCnt - m_iMoveCnt < iInterval || !m_bNoMoveNoShow || !Check_DontMoveCookie(10))
				continue;

			// The count restarts from the move count at which the skill fired.
			iSkillMoveCnt = m_iMoveCnt;
			StartCoroutine(BM_CoStartBossCharSkill());
		}
	}

	// 터질 목록(lShowtimeExplode)에서 아직 시작하지 않은 것을 하나씩 터뜨린다
	public IEnumerator BM_CoProcess_ExplodeSpecialCookie()
	{
		while (true)
		{
			// At most one new explosion is started per frame; the loop breaks after the first one
			// not yet started.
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

	// 밀크 맵 (오리 찾기, 보스전): 시작 전에 밀크 맵임을 알리고 (BM_GameController_LoadData, StartSetting),
	// 밀크를 막던 젤리가 깨지면 (m_bCheckStartSpreadMilk) 판이 멈춘 뒤 다시 퍼뜨린다
	public IEnumerator BM_CoProcess_Milk()
	{
		m_bUsingMilk = true;
		while (true)
		{
			if (m_bCheckStartSpreadMilk && !bSpreadMilk && m_bNoMoveNoShow)
			{
				// The flag is cleared before spreading starts. Both the current milk and the
				// target milk are spread again.
				m_bCheckStartSpreadMilk = false;
				BM_StartSpreadMilk(m_iCurMilkIndex);
				BM_StartSpreadMilk(m_iCurSucMilkIndex);
			}
			yield return null;
		}
	}

	// 미션 스테이지마다 판이 멈추면 끝났는지 본다. 미션은 그 종류가 센다:
	// 오리 구하기 BM_RemoveTileBlock, 오리 찾기 BM_CheckMixDuck (BM_CreateMilkObject), 모으기 BM_CollectDieCookie, 물방울 OnCheckedWaterDrop
	public IEnumerator BM_CoProcess_SaveDuck()
	{
		// All four mission kinds share one check loop. The counting is done elsewhere, by each
		// kind.
		return BM_CoCheckMissionEnd();
	}

	public IEnumerator BM_CoProcess_MixDuck()
	{
		return BM_CoCheckMissionEnd();
	}

	public IEnumerator BM_CoProcess_CollectCookie()
	{
		return BM_CoCheckMissionEnd();
	}

	public IEnumerator BM_CoProcess_WaterDrop()
	{
		return BM_CoCheckMissionEnd();
	}

	IEnumerator BM_CoCheckMissionEnd()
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
		// Special cookies, rainbow and higher kinds are not collected, and nothing flies once this
		// map's count reaches 0.
		if (GetCookieSpecialType(cCookie.eMyKind) != eSCOOKIE_NONE || (int)cCookie.eMyKind >= (int)BM_eCookieKind.eRAINBOW || m_aiCurMissionCnt[m_iIngameMapNum] <= 0)
			return;
		// PVP: 이 스테이지의 몫을 다 날렸으면 (ProcessStage 가 다음 스테이지로 넘겼으면) 더 날리지 않는다
		if (_PVPMode && ISingleton<BattleManager>.Instant._Player0.PlayStage > _PVPStageProcess)
			return;

		Vector3 v3FlyToTarget;
		// Mission slots are indexed by cookie kind - 1.
		GameObject goUIMission = MonoSingleton<BM_cUI_Ingame>.Instance.TransformMissionObject(out v3FlyToTarget, (int)cCookie.eMyKind - 1, m_iIngameMapNum, true, false);
		goUIMission.layer = (int)BM_eLayer.UI;
		goUIMission.transform.localPosition = new Vector3(BM_PosCookie2Char(0, cCookie.iCol, 0f), BM_PosCookie2Char(1, cCookie.iRow, 0f), 0f);
		StartCoroutine(BM_CoFlyUIObject(goUIMission, (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE, m_iIngameMapNum, 1, 1, 1f / 3f, v3FlyToTarget.x, v3FlyToTarget.y));
	}

	// 미션 스테이지: 판이 멈추면 끝났는지 본다 (보스전의 BM_Process_Boss 와 같은 조건)
	void BM_CheckMissionEnd()
	{
		// The game ends only when the board is fully still: no moving cookies, no pending
		// character skills, no auto matching and no flying mission object.
		if (bPlayGame && Check_DontMoveCookie(9) && m_bNoMoveNoShow && m_lUsingCharOrder.Count == 0 && m_iAutoMatchingCnt == 0 && !m_bCheckGameEnd && !m_bShowMission)
			BM_CheckGameEnd();
	}

	//-------------------------------------------
	// Invoke("...") 대상
	//-------------------------------------------
	// 보스 스킬의 검은 배경 (BM_CoStartBossCharSkill 이 켬) 을 끈다
	void BM_InvBossSkillBgBlack()
	{
		m_goBgBlack.SetActive(false);
	}

	// 이 맵이 시간 제한 (컨셉 시간) 맵인지
	void InvDelayBM_CheckMapTimeAttack()
	{
		m_bTimeAttack = m_fMaxConceptTime > 0f;
	}

	// 맵 이동: 카메라를 m_iMovingMapPosIndex 의 맵으로. 시작 때는 마지막 맵에서 지금 맵까지 한 맵씩 내려온 뒤 준비 팝업 (한 맵일 때와 같이)
	void MovingMapDelay()
	{
		BM_MapCameraSetPos(m_sGameManager.aiCamPos[m_iMovingMapPosIndex, 0], m_sGameManager.aiCamPos[m_iMovingMapPosIndex, 1]);
		// At the start, the camera steps down one map every 0.5 seconds until it reaches the
		// current map.
		if (m_bMovingStartMapPos && m_iMovingMapPosIndex > m_iIngameMapNum)
		{
			m_iMovingMapPosIndex--;
			Invoke("MovingMapDelay", 0.5f);
			return;
		}

		// Touch stays blocked until the camera reaches its final map.
		m_bMovingMap = false;
		if (!m_bMovingStartMapPos)
			return;

		m_bMovingStartMapPos = false;
		if (!MonoSingleton<BM_cUI_Ingame>.Instance.cIngameTalk.BM_StartTalk(m_iIngameStageNum))
			StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.TweenMissionInfoReady());
		// The time attack flag is set 0.1 seconds after the start sequence, not at once.
		Invoke("InvDelayBM_CheckMapTimeAttack", 0.1f);
		SetMatchingAllCookie();
	}
}
