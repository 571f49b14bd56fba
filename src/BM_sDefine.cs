using UnityEngine;

//-------------------------------------------
// 스테이지 / 맵 데이터 구조체
// Arrays inside are created by whoever loads the data.
//-------------------------------------------

//-------------------------------------------
// 스테이지 설정 (BM_cAppController.m_asGameManager / m_asPVPGameManager)
//-------------------------------------------
[System.Serializable]
public struct _sGameManager
{
	public int		iMapNum;			// 스테이지 데이터의 첫 칸: PVP 스테이지는 맵 번호 (Map/PVP{n})
	public int		iMapSizeW;			// 맵 크기 - 1
	public int		iMapSizeH;
	public int		iMoves;				// 이동 횟수
	public int		iMissionKind;		// 스테이지 종류 (BM_eBrickType)
	public int		iMissionSubKind;	// 맵별 이동 타입, 자리수 하나씩 (5개)
	public int[,]	aiCamPos;			// [맵 0..4, 0:x 1:y] 카메라 중심 타일
	public int		iNum4;				// 맵별 미션 이미지, 자리수 하나씩
	public int		iNum5;				// 밀크 인덱스
	public int		iType1;				// 맵별 미션 개수
	public int		iType2;
	public int		iType3;
	public int		iType4;
	public int		iType5;
	public int		iRand1;				// 퍼즐 개수, 두 자리씩 (맵 0..3)
	public int		iRand2;				// 퍼즐 개수 (맵 4)
	public int		iRank1;				// 별 1..3 점수 (최대 점수의 %)
	public int		iRank2;
	public int		iRank3;
	public int		iMaxScore;
	public int		iTime1;				// 물방울 개수
	public int		iBackImgNum;		// 배경 이미지 번호
	public int		iCookieSpawn;		// 색깔별 쿠키 등장 비율, 자리수 하나씩
}

//-------------------------------------------
// 타일 정보 (m_asTile[y, x])
//-------------------------------------------
[System.Serializable]
public struct _sTileInfo
{
	public int i1W_1, i1W_2, i1W_34, i1W_5, i1W_6, i1W_7, i1W_8;
	public int i2M_123, i2M_4, i2M_5, i2M_6, i2M_7, i2M_8;
	public int i3K_1, i3K_2, i3K_3, i3K_4, i3K_5, i3K_6, i3K_7, i3K_8;
	public int i4B_123, i4B_45, i4B_6, i4B_7, i4B_8;
	public int i5C_123, i5C_45, i5C_6, i5C_7, i5C_8;
	public int i6B_123, i6B_45, i6B_6, i6B_7, i6B_8;
	public int i7E_1, i7E_2, i7E_3, i7E_4, i7E_5, i7E_6, i7E_7, i7E_8;
	public int iD0_1, iD0_2, iD0_3, iD0_4, iD0_5, iD0_6, iD0_78;
	public int iD1_1, iD1_2, iD1_34, iD1_56, iD1_78;
	public int iD2_12, iD2_34, iD2_56, iD2_78;
	public int iD3_12, iD3_34, iD3_56, iD3_7, iD3_8;
	public int iD4_12, iD4_34, iD4_56, iD4_7, iD4_8;
	public int iD5_12, iD5_34, iD5_56, iD5_7, iD5_8;
}

//-------------------------------------------
// 인게임 대화 (BM_cIngameTalk): 한 마디
//-------------------------------------------
[System.Serializable]
public struct _sScnarioTalk
{
	public int iPos;		// 말하는 쪽 (0 왼쪽, 1 오른쪽)
	public int iTeam;		// 0 우리 캐릭터 (sprCharImage[iCharIndex]), 1 보스 (sprCharBoss)
	public int iCharIndex;
	public int iName;		// 이름, 말 (GetLangString 번호)
	public int iText;
}

//-------------------------------------------
// 보스 스테이지 (BM_cAppController.sBossStage)
//-------------------------------------------
[System.Serializable]
public struct BM_sBossStage
{
	public int iStageNum;		// 스테이지 번호 (1부터)
	public int iRushNum;		// 보스 수 (최대 3)
	public int iBossIndex1;		// sBossStatus 인덱스, -1 없음
	public int iBossIndex2;
	public int iBossIndex3;
}

//-------------------------------------------
// 보스 능력치 (BM_cAppController.sBossStatus)
//-------------------------------------------
[System.Serializable]
public struct BM_sBossStatus
{
	public int		iResIndex;			// 캐릭터 리소스 번호 (CharAnim/AnimChar/Cnnn)
	public int		iLife;
	public int		iBossCharHeight;
	public int[]	arriPageHealth;		// 페이즈별 체력 % (10개)
	public int[]	arriSNum;			// 페이즈별 스킬 횟수 (% 100)
}

//-------------------------------------------
// 캐릭터 능력치 (_sIngameChar)
//-------------------------------------------
[System.Serializable]
public struct BM_sCharacterStatus
{
}

//-------------------------------------------
// UI 캐릭터 (BM_cUI_Ingame.ar_sResUICharset)
//-------------------------------------------
[System.Serializable]
public struct sResUICharSetting
{
	public GameObject goAnimChar;
}
