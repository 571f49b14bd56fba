using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//-------------------------------------------
// 게임 컨트롤러 - 타일 검사, 방향, 계산, 블럭 / 맵
//
// 타일 (m_asTile[y, x]) 에서 읽는 값
//	i1W_1	: 쿠키가 흐르는 방향 (DIR_S, DIR_N, DIR_W, DIR_E). 0 이면 판이 없는 칸 (BM_SettingMapData 가 아무것도 그리지 않음)
//	i1W_34	: 스폰 번호 (1..SPAWNRATIO_H), 새 쿠키가 들어오는 칸 (BM_SettingCookieSpawnRatio)
//	i1W_5	: 막힌 칸이라도 바닥과 외곽선을 그림
//	i4B_123	: 쿠키 밑의 블럭 (1..3 젤리/종이, 7 통나무, 11..16 거울, 24 화산재, 401..415 돌 퍼즐)
//	i6B_123	: 쿠키 위의 블럭 (초코, 철조망, 오븐, 자물쇠 ...), 201..211 은 퍼즐 길 (로프)
//	iD1_34, iD1_56 : 파이프 입구, 출구 번호 (m_asPipeInfo)
//	iD4_12, iD5_12 : 퍼즐 번호 (0, 1 층)
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//-------------------------------------------
	// 타일 검사
	//-------------------------------------------

	// 맵 안의 칸인지
	bool BM_IsInMap(int iRow, int iCol)
	{
		// Rows run from 0 to m_iMapSizeH - 1 and columns from 0 to m_iMapSizeW - 1. Every other
		// tile check relies on this bound before it indexes m_asTile.
		return iRow >= 0 && iRow < m_iMapSizeH && iCol >= 0 && iCol < m_iMapSizeW;
	}

	// 쿠키가 있을 수 없는 칸: 맵 밖, 판이 없는 칸 (i1W_1 == 0), 칸을 차지하는 블럭
	// (통나무 7 : 거울이 통나무를 복사하며 쿠키를 치움, 화산재 24 : BM_CreateTileBlock(7) 이 쿠키를 치움, 돌 퍼즐 조각 401..415)
	public bool BM_IsBlockTile(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return true;

		_sTileInfo sTile = m_asTile[iRow, iCol];
		if (sTile.i1W_1 == DIR_NONE)
			return true;

		if (sTile.i4B_123 == 7 || sTile.i4B_123 == (int)eSpawnRatio.SPC_ASH)
			return true;

		if (sTile.i4B_123 >= 401 && sTile.i4B_123 <= 415)
			return true;

		return false;
	}

	// 쿠키가 머물 수 있는 판의 칸 (막힌지는 BM_IsBlockTile 이 봄). 파이프 칸은 쿠키가 건너뛴다 (BM_cCookie.IsMoveNextTileCookie)
	public bool BM_IsCookieTile(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return false;

		_sTileInfo sTile = m_asTile[iRow, iCol];
		if (sTile.i1W_1 == DIR_NONE)
			return false;

		return !BM_IsPipeImgTile(iRow, iCol);
	}

	// 쿠키 위의 블럭 (6층) 이 쿠키를 붙잡고 있는지. 퍼즐 길 (로프 201..211) 은 붙잡지 않는다
	bool BM_IsCoverBlockTile(int iRow, int iCol)
	{
		int iCover = m_asTile[iRow, iCol].i6B_123;
		return iCover > 0 && !(iCover >= 201 && iCover <= 211);
	}

	// 이 칸의 쿠키를 옮길 (바꾸고 떨어뜨릴) 수 있는지: 쿠키 칸이고 위에 블럭이 없음
	// (초코 1..5 는 DieCookie 에서 쿠키 대신 깨지고, 철조망 6 과 오븐은 쿠키가 있을 때 씌워진다)
	public bool BM_IsMovingCookieTile(int iRow, int iCol)
	{
		if (BM_IsBlockTile(iRow, iCol) || !BM_IsCookieTile(iRow, iCol))
			return false;

		return !BM_IsCoverBlockTile(iRow, iCol);
	}

	// 시작할 때 쿠키를 놓는 칸 (BM_SettingCreateCookie): 쿠키 칸이고 i5C_123 이 쿠키를 놓는 값
	// (0 랜덤, 1..64 그 쿠키, 물방울 통로, 995..999 특수 쿠키)
	public bool BM_IsBatchCookieTile(int iRow, int iCol)
	{
		if (!BM_IsCookieTile(iRow, iCol))
			return false;

		int iCookieData = m_asTile[iRow, iCol].i5C_123;
		if (iCookieData >= 0 && iCookieData <= 64)
			return true;
		if (iCookieData == MAX_MAPOUTLINE_OP_CNT)
			return true;
		if (iCookieData >= 995 && iCookieData <= 999)
			return true;

		return false;
	}

	// 새 쿠키가 들어오는 칸 (i1W_34 스폰 번호가 있는 칸)
	public bool BM_IsSpawnFromTile(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return false;

		// A spawn number on a tile with no board (i1W_1 is DIR_NONE) does not count.
		return m_asTile[iRow, iCol].i1W_34 > 0 && m_asTile[iRow, iCol].i1W_1 != DIR_NONE;
	}

	// 밀크가 퍼져 들어갈 수 있는 칸: 판의 칸이고, 젤리 (1..3), 거울 (11..16) 과 쿠키 위의 블럭이 없음
	// (BM_RemoveTileBlock 이 젤리를 깨면 m_bCheckStartSpreadMilk, BM_CreateTileBlock 은 블럭을 놓으며 BM_RemoveMilk)
	public bool BM_IsMovingMilkTile(int iRow, int iCol)
	{
		if (BM_IsBlockTile(iRow, iCol) || !BM_IsCookieTile(iRow, iCol))
			return false;

		_sTileInfo sTile = m_asTile[iRow, iCol];
		if (sTile.i4B_123 >= 1 && sTile.i4B_123 <= 3)
			return false;
		if (sTile.i4B_123 >= SPECIAL_BLOCK_K && sTile.i4B_123 <= SPECIAL_BLOCK_P)
			return false;

		return !BM_IsCoverBlockTile(iRow, iCol);
	}

	// 파이프 (입구 iD1_34, 출구 iD1_56) 가 그려지는 칸
	public bool BM_IsPipeImgTile(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return false;

		return m_asTile[iRow, iCol].iD1_34 > 0 || m_asTile[iRow, iCol].iD1_56 > 0;
	}

	// 그 층 (0 : iD4_12, 1 : iD5_12) 의 퍼즐 번호, 없으면 0, 맵 밖이면 -1 (퍼즐 길 찾기가 맵 밖을 건너뛰도록)
	public int BM_IsPuzzleImgTile(int iLayer, int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return -1;

		// Any layer other than 0 reads iD5_12.
		return (iLayer == 0) ? m_asTile[iRow, iCol].iD4_12 : m_asTile[iRow, iCol].iD5_12;
	}

	// 거울이 sBaseInfo 의 블럭을 이 칸에 복사할 수 있는지 (BM_CoProcess_DontMoveCookieShow 의 미러링과 같은 조건)
	public bool BM_IsCanMirrorTile(int iRow, int iCol, _sTileInfo sBaseInfo)
	{
		if (!BM_IsInMap(iRow, iCol))
			return false;

		_sTileInfo sTile = m_asTile[iRow, iCol];

		switch (sBaseInfo.i4B_123)
		{
			case 1: case 2: case 3:
				if (BM_CheckCreateTileBlock(3, iRow, iCol, 0)) return true;
				break;
			case 7:
				if (BM_CheckCreateTileBlock(2, iRow, iCol, 0) && sBaseInfo.i4B_123 != sTile.i4B_123) return true;
				break;
		}

		switch (sBaseInfo.i6B_123)
		{
			case 1: case 2: case 3: case 4: case 5:
				if (BM_CheckCreateTileBlock(0, iRow, iCol, 0)) return true;
				break;
			case 6:
				if (BM_CheckCreateTileBlock(1, iRow, iCol, 0) && sBaseInfo.i6B_123 != sTile.i6B_123) return true;
				break;
			case 11: case 12: case 13: case 14: case 15: case 16:
				if (BM_CheckCreateTileBlock(5, iRow, iCol, 0)) return true;
				break;
		}

		return false;
	}

	// 스폰 줄: 1 - 흐름을 거슬러 올라가면 막힘 없이 스폰 칸에 닿는 칸 (스폰 칸 포함), 0 - 아님, -1 - 쿠키 칸이 아님
	// (BM_cCookie 는 스폰 줄에서 줄마다의 속도 afSpawnSpeeds 를 이어 받고, 대각선으로는 CanMoveCookieTile 일 때만 들어간다)
	public int IsSpawnTileLine(int iRow, int iCol)
	{
		if (BM_IsBlockTile(iRow, iCol) || !BM_IsCookieTile(iRow, iCol))
			return -1;

		int iFromRow, iFromCol;
		// The walk is capped at W * H + 1 steps, so directions that loop back on each other cannot
		// hang it; a 9 x 9 map stops after 82 steps. Running out of steps counts as not on a spawn
		// line.
		for (int iCnt = 0; iCnt <= m_iMapSizeW * m_iMapSizeH; iCnt++)
		{
			// The spawn check comes before the step upward, so a spawn tile itself returns 1.
			if (BM_IsSpawnFromTile(iRow, iCol))
				return 1;

			if (!BM_GetComeFromTile(iRow, iCol, out iFromRow, out iFromCol))
				return 0;

			iRow = iFromRow;
			iCol = iFromCol;
		}

		return 0;
	}

	// 이 칸으로 오고 있는 쿠키가 있는지 (움직이는 쿠키의 목표 칸)
	public bool IsComingCookie(int iRow, int iCol)
	{
		for (int i = 0; i < lMovingCookie.size; i++)
		{
			BM_cCookie cCookie = lMovingCookie[i];
			if (cCookie == null || cCookie.bDying)
				continue;

			if (cCookie.iTarIdx2 == iRow && cCookie.iTarIdx1 == iCol)
				return true;
		}

		return false;
	}

	// 빈 쿠키 칸에 지금 쿠키가 들어올 수 있는지: 스폰 칸이거나, 흐름 위 칸 (파이프 포함) 의 쿠키가 곧장 내려오거나,
	// 옆 위 칸의 쿠키가 곧장 갈 곳이 없어 대각선으로 들어온다 (BM_cCookie.IsMoveNextTileCookie 와 같은 차례)
	public bool BM_CanComingCookie(int iRow, int iCol)
	{
		if (BM_IsBlockTile(iRow, iCol) || !BM_IsCookieTile(iRow, iCol) || m_acCookie[iRow, iCol] != null)
			return false;

		if (BM_IsSpawnFromTile(iRow, iCol))
			return true;

		int iFromRow, iFromCol;
		if (BM_GetComeFromTile(iRow, iCol, out iFromRow, out iFromCol) && BM_IsReadyMoveCookie(iFromRow, iFromCol))
			return true;

		// 대각선
		for (int iSelRow = iRow - 1; iSelRow <= iRow + 1; iSelRow += 2)
		{
			for (int iSelCol = iCol - 1; iSelCol <= iCol + 1; iSelCol += 2)
			{
				if (!BM_IsReadyMoveCookie(iSelRow, iSelCol))
					continue;

				int iDir = BM_GetBlockDir(iSelRow, iSelCol);
				bool bSide = false;
				for (int iSide = 0; iSide < 2; iSide++)
				{
					int iSideDir = GetSideDirMoving(iDir, iSide);
					// The empty tile must be one of the two side diagonals of that neighbour's own
					// flow direction.
					if (iSelRow + BM_GetDirRow(iSideDir) == iRow && iSelCol + BM_GetDirCol(iSideDir) == iCol)
						bSide = true;
				}
				if (!bSide)
					continue;

				// 곧장 갈 수 있으면 곧장 간다
				int iStraightRow, iStraightCol;
				BM_GetMoveTarget(iSelRow, iSelCol, iDir, out iStraightRow, out iStraightCol);
				// If the neighbour's straight target is free, it goes straight and does not fill
				// this tile.
				if (BM_IsEmptyCookieTile(iStraightRow, iStraightCol))
					continue;

				// Off a spawn line a diagonal fill is always allowed. On one, it is allowed only
				// when the straight supply above is blocked.
				if (IsSpawnTileLine(iRow, iCol) <= 0 || CanMoveCookieTile(iSelRow, iSelCol, iRow, iCol))
					return true;
			}
		}

		return false;
	}

	// 스폰 줄 위의 칸 (iTar) 으로 옆 위 칸 (iSel) 의 쿠키가 대각선으로 들어가도 되는지:
	// 그 칸의 흐름 위가 움직일 수 없는 쿠키로 막혀 곧장 채워질 수 없을 때만
	public bool CanMoveCookieTile(int iSelRow, int iSelCol, int iTarRow, int iTarCol)
	{
		if (!BM_IsReadyMoveCookie(iSelRow, iSelCol))
			return false;

		int iRow = iTarRow;
		int iCol = iTarCol;
		int iFromRow, iFromCol;
		for (int iCnt = 0; iCnt <= m_iMapSizeW * m_iMapSizeH; iCnt++)
		{
			if (BM_IsSpawnFromTile(iRow, iCol))
				return false;		// 스폰이 채운다

			if (!BM_GetComeFromTile(iRow, iCol, out iFromRow, out iFromCol))
				return true;		// 위에서 올 곳이 없음

			// The upstream chain reached the diagonal cookie itself, so it is the one that would
			// fill the tile anyway.
			if (iFromRow == iSelRow && iFromCol == iSelCol)
				return true;

			// The first cookie found upstream decides. If it can move it will come straight down;
			// if it is held, the tile can only be filled diagonally.
			if (m_acCookie[iFromRow, iFromCol] != null)
				return !BM_IsReadyMoveCookie(iFromRow, iFromCol);	// 붙잡힌 쿠키가 막고 있으면 대각선으로

			if (IsComingCookie(iFromRow, iFromCol))
				return false;		// 위에서 내려오는 중

			iRow = iFromRow;
			iCol = iFromCol;
		}

		return false;
	}

	// 보이는 판 (m_iStartTile 부터 9 x 9) 밖의 터치인지 (true 면 터치를 버린다)
	public bool BM_CheckScopeUserTouch(int iRow, int iCol)
	{
		if (iCol < m_iStartTile1 || iCol >= m_iStartTile1 + MAXSCR_W)
			return true;
		if (iRow < m_iStartTile2 || iRow >= m_iStartTile2 + MAXSCR_H)
			return true;

		return false;
	}

	// 판을 만질 수 없는 때인지: 시작 팝업, 게임 끝, 맵 이동, 캐릭터 / 보스 스킬, 돌 퍼즐 이동 중
	public bool BM_CheckDontTouch()
	{
		if (m_bPlayStartDontTouch)
			return true;
		if (iGameEnd > 0 || m_bCheckGameEnd)
			return true;
		if (m_bMovingMap)
			return true;
		if (m_bUsingCharSkill || sIngameBossChar.bUsingSkill)
			return true;
		if (m_bStoneDontTouch)
			return true;

		return false;
	}

	// (iRow, iCol) 의 밀크가 iDir 쪽 (DIR_S, DIR_N, DIR_W, DIR_E) 이웃 칸으로 퍼질 수 있는지
	public bool BM_CheckMilk(int iRow, int iCol, int iDir)
	{
		// Values outside DIR_S..DIR_E, including DIR_NONE and the diagonals, never spread milk.
		if (iDir < DIR_S || iDir > DIR_E)
			return false;

		return BM_IsMovingMilkTile(iRow + BM_GetDirRow(iDir), iCol + BM_GetDirCol(iDir));
	}

	//-------------------------------------------
	// 타일 검사 도우미
	//-------------------------------------------

	// 쿠키가 있고, 그 칸과 쿠키가 움직일 수 있는지 (Process_GameController 의 자동 이동과 같은 조건)
	bool BM_IsReadyMoveCookie(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return false;

		BM_cCookie cCookie = m_acCookie[iRow, iCol];
		if (cCookie == null || cCookie.bDontMove || cCookie.bShowtime || cCookie.bDying)
			return false;

		return BM_IsMovingCookieTile(iRow, iCol);
	}

	// 쿠키가 들어갈 수 있는 빈 칸인지 (BM_cCookie.IsMoveNextTileCookie 의 조건)
	bool BM_IsEmptyCookieTile(int iRow, int iCol)
	{
		if (BM_IsBlockTile(iRow, iCol) || !BM_IsCookieTile(iRow, iCol))
			return false;

		// A tile that a moving cookie is already heading for counts as taken, so two cookies are
		// never sent to the same tile.
		return m_acCookie[iRow, iCol] == null && !IsComingCookie(iRow, iCol);
	}

	// (iRow, iCol) 의 쿠키가 iDir 로 곧장 움직여 닿는 칸. 파이프 입구를 만나면 출구 다음 칸 (BM_cCookie.IsMoveNextTileCookie)
	void BM_GetMoveTarget(int iRow, int iCol, int iDir, out int iTarRow, out int iTarCol)
	{
		iTarRow = iRow + BM_GetDirRow(iDir);
		iTarCol = iCol + BM_GetDirCol(iDir);

		if (!BM_IsInMap(iTarRow, iTarCol))
			return;

		int iPipe = m_asTile[iTarRow, iTarCol].iD1_34;
		// Pipe number 0 means no pipe. Numbers at or past the end of m_asPipeInfo are ignored, and
		// the plain neighbour is kept.
		if (iPipe > 0 && iPipe < m_asPipeInfo.Length)
		{
			int iOutDir = m_asPipeInfo[iPipe].iPipeOutDir;
			// The target is one step beyond the exit tile in the exit direction. Pipe tiles are
			// not cookie tiles, so a cookie never stops on one.
			iTarRow = m_asPipeInfo[iPipe].iPipeOutTileY + BM_GetDirRow(iOutDir);
			iTarCol = m_asPipeInfo[iPipe].iPipeOutTileX + BM_GetDirCol(iOutDir);
		}
	}

	// 곧장 움직여 (iRow, iCol) 에 닿는 흐름 위 쿠키 칸. 이 칸의 반대 방향 이웃을 먼저 본다
	bool BM_GetComeFromTile(int iRow, int iCol, out int iFromRow, out int iFromCol)
	{
		// The neighbour against the tile's own flow is tried first (i == 0). The later passes (i =
		// 1..DIR_E) skip it so it is not checked twice.
		int iBackDir = BM_GetBlockBackDir(DIR_NONE, iRow, iCol);

		for (int i = 0; i <= DIR_E; i++)
		{
			int iDir = (i == 0) ? iBackDir : i;
			if (iDir < DIR_S || iDir > DIR_E || (i > 0 && i == iBackDir))
				continue;

			int iNearRow = iRow + BM_GetDirRow(iDir);
			int iNearCol = iCol + BM_GetDirCol(iDir);
			if (!BM_IsInMap(iNearRow, iNearCol))
				continue;

			// 파이프 출구에서 나오는 쿠키: 입구로 들어가는 칸
			int iPipe = m_asTile[iNearRow, iNearCol].iD1_56;
			// A pipe exit counts only if its out direction points back at this tile.
			if (iPipe > 0 && iPipe < m_asPipeInfo.Length && m_asPipeInfo[iPipe].iPipeOutDir == BM_GetSimpleBackDir(iDir))
			{
				int iInRow = m_asPipeInfo[iPipe].iPipeInTileY;
				int iInCol = m_asPipeInfo[iPipe].iPipeInTileX;
				int iInDir = m_asPipeInfo[iPipe].iPipeInDir;
				iFromRow = iInRow - BM_GetDirRow(iInDir);
				iFromCol = iInCol - BM_GetDirCol(iInDir);
				// The source is the tile just before the pipe entrance, and it must flow into the
				// entrance.
				if (iInDir >= DIR_S && iInDir <= DIR_E && !BM_IsBlockTile(iFromRow, iFromCol) && BM_IsCookieTile(iFromRow, iFromCol) &&
					BM_GetBlockDir(iFromRow, iFromCol) == iInDir)
					return true;
				// A pipe exit that does not match is never treated as an ordinary neighbour.
				continue;
			}

			if (BM_IsBlockTile(iNearRow, iNearCol) || !BM_IsCookieTile(iNearRow, iNearCol))
				continue;

			int iTarRow, iTarCol;
			BM_GetMoveTarget(iNearRow, iNearCol, BM_GetBlockDir(iNearRow, iNearCol), out iTarRow, out iTarCol);
			if (iTarRow == iRow && iTarCol == iCol)
			{
				iFromRow = iNearRow;
				iFromCol = iNearCol;
				return true;
			}
		}

		iFromRow = -1;
		iFromCol = -1;
		return false;
	}

	// 방향으로 한 칸 움직일 때의 행 / 열 차이 (y 는 아래로 늘어난다: DIR_S 는 y + 1)
	int BM_GetDirRow(int iDir)
	{
		switch (iDir)
		{
			case DIR_S: case DIR_7: case DIR_5: return 1;
			case DIR_N: case DIR_11: case DIR_1: return -1;
		}
		return 0;
	}

	int BM_GetDirCol(int iDir)
	{
		switch (iDir)
		{
			case DIR_W: case DIR_7: case DIR_11: return -1;
			case DIR_E: case DIR_5: case DIR_1: return 1;
		}
		return 0;
	}

	//-------------------------------------------
	// 방향
	//-------------------------------------------

	// 타일의 쿠키 흐름 방향 (i1W_1 : DIR_S, DIR_N, DIR_W, DIR_E), 판이 없거나 맵 밖이면 DIR_NONE
	public int BM_GetBlockDir(int iRow, int iCol)
	{
		if (!BM_IsInMap(iRow, iCol))
			return DIR_NONE;

		int iDir = m_asTile[iRow, iCol].i1W_1;
		if (iDir < DIR_S || iDir > DIR_E)
			return DIR_NONE;

		return iDir;
	}

	// iDir 의 반대 방향. iDir 이 DIR_NONE 이면 그 타일의 흐름 방향의 반대 (흐름 위쪽)
	public int BM_GetBlockBackDir(int iDir, int iRow, int iCol)
	{
		if (iDir == DIR_NONE)
			iDir = BM_GetBlockDir(iRow, iCol);

		return BM_GetSimpleBackDir(iDir);
	}

	// 반대 방향: S <-> N, W <-> E, 7시 <-> 1시, 5시 <-> 11시
	public int BM_GetSimpleBackDir(int iDir)
	{
		switch (iDir)
		{
			case DIR_S: return DIR_N;
			case DIR_N: return DIR_S;
			case DIR_W: return DIR_E;
			case DIR_E: return DIR_W;
			case DIR_7: return DIR_1;
			case DIR_1: return DIR_7;
			case DIR_5: return DIR_11;
			case DIR_11: return DIR_5;
		}
		return DIR_NONE;
	}

	// 흐름 방향 iDir 로 가며 옆으로 비껴가는 대각선 (iSide 0, 1): S - 7시, 5시 / N - 11시, 1시 / W - 7시, 11시 / E - 5시, 1시
	public int GetSideDirMoving(int iDir, int iSide)
	{
		switch (iDir)
		{
			case DIR_S: return (iSide == 0) ? DIR_7 : DIR_5;
			case DIR_N: return (iSide == 0) ? DIR_11 : DIR_1;
			case DIR_W: return (iSide == 0) ? DIR_7 : DIR_11;
			case DIR_E: return (iSide == 0) ? DIR_5 : DIR_1;
		}
		return DIR_NONE;
	}

	//-------------------------------------------
	// 계산
	//-------------------------------------------
	public float BM_DistSquared(float fX1, float fY1, float fX2, float fY2)
	{
		float fDX = fX1 - fX2;
		float fDY = fY1 - fY2;
		return fDX * fDX + fDY * fDY;
	}

	// 원점에서 (fX, fY) 의 각도 (도, -180 ~ 180)
	public float BM_GetDegree2Point(float fY, float fX)
	{
		return Mathf.Atan2(fY, fX) * RAD2DEG;
	}

	// iKind 0 : sin, 1 : cos, 2 : tan. 0.1도 표 (BM_InitSinValue)
	public float BM_GetSCTFunc(int iKind, float fDegree)
	{
		int iCnt = m_afSin.Length;
		// C# % keeps the sign, so a negative index is wrapped up. With a 3600-entry table, -90
		// degrees gives -900, which becomes 2700.
		int iIdx = Mathf.RoundToInt(fDegree * iCnt / 360f) % iCnt;
		if (iIdx < 0)
			iIdx += iCnt;

		switch (iKind)
		{
			case 0: return m_afSin[iIdx];
			case 1: return m_afCos[iIdx];
			case 2: return m_afTan[iIdx];
		}
		return 0f;
	}

	// 중심 (fcX, fcY) 의 원과 왼쪽 아래가 (fX, fY) 인 타일 사각형:
	// iKind 0 - 원이 타일에 닿기 시작하는 반지름, 1 - 원이 타일을 다 덮는 반지름 (픽셀)
	public float BM_RadiusOverlapCircleRect(int iKind, float fX, float fY, float fcX, float fcY)
	{
		float fDX, fDY;
		if (iKind == 0)
		{
			// This is the distance along each axis from the centre to the nearest edge of the
			// tile, and 0 when the centre lies within the tile's span on that axis. A centre
			// inside the tile gives radius 0.
			fDX = Mathf.Max(Mathf.Max(fX - fcX, fcX - (fX + TILE_SIZE)), 0f);
			fDY = Mathf.Max(Mathf.Max(fY - fcY, fcY - (fY + TILE_SIZE)), 0f);
		}
		else
		{
			// This is the distance along each axis to the farther edge, so the result reaches the
			// farthest corner.
			fDX = Mathf.Max(Mathf.Abs(fX - fcX), Mathf.Abs(fX + TILE_SIZE - fcX));
			fDY = Mathf.Max(Mathf.Abs(fY - fcY), Mathf.Abs(fY + TILE_SIZE - fcY));
		}
		return Mathf.Sqrt(fDX * fDX + fDY * fDY);
	}

	//-------------------------------------------
	// 블럭 / 맵
	//-------------------------------------------

	// 블럭 층 이미지. 이미지가 있으면 그 층과 타일을 켠다 (BM_SettingMapData 가 타일을 꺼 두고 이미지로 켠다)
	public void BM_SetBlockImg(int iRow, int iCol, int iLayer, Sprite sprImg)
	{
		if (!BM_IsInMap(iRow, iCol))
			return;

		m_asBlockObj[iRow, iCol].asprrdrLayer[iLayer].sprite = sprImg;
		if (sprImg != null)
		{
			// A null sprite only clears the image. The layer and block objects are left active.
			m_asBlockObj[iRow, iCol].atrLayer[iLayer].gameObject.SetActive(true);
			if (!m_asBlockObj[iRow, iCol].goBlock.activeSelf)
				m_asBlockObj[iRow, iCol].goBlock.SetActive(true);
		}
	}

	// 카메라를 타일 (iPosX, iPosY) 가운데로: 보이는 9 x 9 판은 m_iStartTile1 (x), m_iStartTile2 (y) 부터
	public void BM_MapCameraSetPos(int iPosX, int iPosY)
	{
		// The camera tile sits in the middle of the visible board. With MAXSCR_W 9, tile 10 gives
		// a first visible column of 10 - 4 = 6.
		m_iStartTile1 = iPosX - MAXSCR_W / 2;
		m_iStartTile2 = iPosY - MAXSCR_H / 2;

		Vector3 v3CamPos = _3DCamera.transform.localPosition;
		// Rows grow downward while local y grows upward, hence the minus sign. Tiles and milk use
		// the same mapping.
		m_v3SetValue.Set(iPosX * TILE_SIZE, -iPosY * TILE_SIZE, v3CamPos.z);
		_3DCamera.transform.localPosition = m_v3SetValue;
	}

	// 퍼즐 길: (iRow, iCol) 다음 순서 (iPuzzleOrder) 의 같은 퍼즐 (iPuzzleIdx + 1) 칸을 4방향에서 찾아
	// m_alPuzInfo[iPuzzleIdx, 루트] 에 이어 붙인다. iPuzDir : (iRow, iCol) 로 밀크가 흘러 들어가는 방향.
	// 길이 갈라지면 새 루트 (m_iTempPuzRootIdx + 1) 로 이어 간다.
	public void BM_SettingPuzData(int iRow, int iCol, int iPuzzleOrder, int iPuzzleIdx, int iPuzRootIdx, int iPuzDir)
	{
		List<_sPuzzleInfo> lPuzInfo = m_alPuzInfo[iPuzzleIdx, iPuzRootIdx];
		// This sets the flow direction on the entry already stored for this tile, which is the
		// case for the start tile of a path.
		if (lPuzInfo.Count > 0)
		{
			_sPuzzleInfo sLast = lPuzInfo[lPuzInfo.Count - 1];
			if (sLast.iPuzzleTileX == iCol && sLast.iPuzzleTileY == iRow)
			{
				sLast.iPuzzleMilkDir = iPuzDir;
				lPuzInfo[lPuzInfo.Count - 1] = sLast;
			}
		}

		// MAX_PUZZLE_ORDER bounds the recursion depth.
		if (iPuzzleOrder > MAX_PUZZLE_ORDER)
			return;

		bool bFirst = true;
		for (int iDir = DIR_S; iDir <= DIR_E; iDir++)
		{
			int iNextRow = iRow + BM_GetDirRow(iDir);
			int iNextCol = iCol + BM_GetDirCol(iDir);

			for (int iLayer = 0; iLayer < 2; iLayer++)
			{
				if (BM_IsPuzzleImgTile(iLayer, iNextRow, iNextCol) != iPuzzleIdx + 1)
					continue;

				_sTileInfo sTile = m_asTile[iNextRow, iNextCol];
				if (sTile.iD4_8 != 0)
					continue;
				// Only the next order number is followed, so the path never walks back to the tile
				// it came from.
				if ((iLayer == 0 ? sTile.iD4_34 : sTile.iD5_34) != iPuzzleOrder)
					continue;

				// The first matching neighbour continues the current route, and every further
				// branch takes a new route number. Branches past BM_Max_PuzzleItemKind are
				// dropped.
				int iRootIdx = iPuzRootIdx;
				if (!bFirst)
				{
					if (m_iTempPuzRootIdx + 1 >= BM_Max_PuzzleItemKind)
						continue;
					iRootIdx = ++m_iTempPuzRootIdx;
				}
				bFirst = false;

				_sPuzzleInfo sPuzzleInfo = new _sPuzzleInfo();
				sPuzzleInfo.iPuzzleIndex = iPuzzleIdx + 1;
				sPuzzleInfo.iPuzzleTileX = iNextCol;
				sPuzzleInfo.iPuzzleTileY = iNextRow;
				sPuzzleInfo.iPuzzleOrder = iPuzzleOrder;
				sPuzzleInfo.iPuzzleLayer = iLayer;
				sPuzzleInfo.iPuzzleImgDir = (iLayer == 0) ? sTile.iD4_56 : sTile.iD5_56;
				sPuzzleInfo.iPuzzleMilkDir = iDir;
				m_alPuzInfo[iPuzzleIdx, iRootIdx].Add(sPuzzleInfo);

				BM_SettingPuzData(iNextRow, iNextCol, iPuzzleOrder + 1, iPuzzleIdx, iRootIdx, iDir);
			}
		}
	}

	//-------------------------------------------
	// 밀크
	//-------------------------------------------
	// 퍼지기를 마친 칸 (BM_CoSpreadMilk) 에 그 칸의 밀크 (i3K_1) 를 굳혀 남기고 (m_lSpreadMilk), 그 칸의 오리를 찾는다.
	// iTempIdx : 0 이 밀크, 1 이 목표 밀크 (m_aiCheckSpreadMilk 의 첫 번호)
	public void BM_CreateMilkObject(int iRow, int iCol, int iTempIdx)
	{
		int iMilkIdx = m_asTile[iRow, iCol].i3K_1;
		GameObject goMilk = Instantiate(m_goBaseObj);
		goMilk.transform.parent = trCellRoot;
		goMilk.transform.localScale = Vector3.one;
		goMilk.transform.localPosition = new Vector3(iCol * TILE_SIZE, -iRow * TILE_SIZE, 0f);
		goMilk.GetComponent<SpriteRenderer>().sortingOrder = MILK_SORTINGORDER_S + iTempIdx;
		// Milk sprites follow the first 64 cookie sprites, so milk 1 uses sprite 64. This needs
		// i3K_1 >= 1.
		goMilk.GetComponent<SpriteRenderer>().sprite = m_asprCookies[64 + iMilkIdx - 1];

		m_sSpreadMilkValue.ix = iCol;
		m_sSpreadMilkValue.iy = iRow;
		m_sSpreadMilkValue.iMilkIndex = iMilkIdx;
		m_sSpreadMilkValue.goMilkObj = goMilk;
		m_lSpreadMilk.Add(m_sSpreadMilkValue);
		// BM_RemoveMilk resets this mark on both layers.
		m_aiCheckSpreadMilk[iTempIdx, iRow, iCol] = 3;

		BM_CheckMixDuck(iRow, iCol);
	}

	// 칸에 블럭이 놓이면 (BM_CreateTileBlock) 그 칸의 밀크가 없어진다
	public void BM_RemoveMilk(int iRow, int iCol)
	{
		// The list is walked backward so that RemoveAt does not skip entries. Every entry for this
		// tile is removed.
		for (int i = m_lSpreadMilk.Count - 1; i >= 0; i--)
		{
			if (m_lSpreadMilk[i].iy != iRow || m_lSpreadMilk[i].ix != iCol)
				continue;
			Destroy(m_lSpreadMilk[i].goMilkObj);
			m_lSpreadMilk.RemoveAt(i);
		}
		m_asTile[iRow, iCol].i3K_1 = 0;
		m_aiCheckSpreadMilk[0, iRow, iCol] = 0;
		m_aiCheckSpreadMilk[1, iRow, iCol] = 0;
	}
}
