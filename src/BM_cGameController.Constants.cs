using UnityEngine;
using System.Collections;

//-------------------------------------------
// 게임 컨트롤러 - 상수, 타일 검사, 쿠키 처리
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	//-------------------------------------------
	// 스테이지 / 배열 크기
	//-------------------------------------------
	public const int eC_MaxStage			= 1000;						// 스테이지 수 (마지막 스테이지 1000), 퍼즐 인덱스(50)보다 큼
	public const int BM_Max_PuzzleItemKind	= MAX_PUZZLE_ROOT_PASS;		// 퍼즐 루트 (16)
	public const int BM_Max_Rainbow_Center	= 8;						// m_iRainbowCenterIndex 0..7

	//-------------------------------------------
	// BM_RemoveTileBlock 종류
	//-------------------------------------------
	public const int KIND_BLOCK				= 0;	// 밑바닥 (i4B_123 1..3)
	public const int KIND_CHECK_NEAR		= 1;	// 주변 초코 블럭
	public const int KIND_COLOR_CHOCO_BLOCK	= 2;	// 철조망 + 눈 (i6B_123 6)
	public const int KIND_CHOCO_BLOCK		= 3;	// 본드 (i6B_123 1..5)

	// BM_RemoveTileBlock iDieHow : 0 없음, 1 매칭 (BM_cCookie)
	public const int DIE_NONE				= 0;
	public const int DIE_BY_EDGE			= 2;
	public const int DIE_BY_NEAR			= 3;
	public const int DIE_BY_ORANGE			= 4;
	public const int DIE_BY_RABBITATTACK	= (int)BM_eIngameScoreEf.BLAWLINGLAVA;	// 열쇠(27) 비행이 iType 을 그대로 넘김

	// m_acCookie[,].iMatching : 막고 있던 블럭이 깨지면 다시 매칭 검사 (DieCookie 와 같음)
	public const int MATCHING_EXCEPT		= 2;

	//-------------------------------------------
	// i4B_123 특수 블럭 (알파벳 순서)
	//-------------------------------------------
	public const int SPECIAL_BLOCK_D		= 4;
	public const int SPECIAL_BLOCK_G		= 7;
	public const int SPECIAL_BLOCK_H		= 8;
	public const int SPECIAL_BLOCK_I		= 9;
	public const int SPECIAL_BLOCK_J		= 10;
	public const int SPECIAL_BLOCK_K		= 11;
	public const int SPECIAL_BLOCK_O		= 15;
	public const int SPECIAL_BLOCK_P		= 16;
	public const int SPECIAL_BLOCK_V		= 22;

	//-------------------------------------------
	// i6B_123 값
	//-------------------------------------------
	public const int JJ_STAGE2_OVEN_USE_IDX_START	= 11;
	public const int JJ_STAGE2_OVEN_USE_IDX_END		= 16;
	public const int JJ_SLOT_MACHINE_BACK			= 23;	// 두 칸 짜리 기계 (-37 위치)
	public const int JJ_VOLCANO_CHOCO_IDX			= 25;	// 열쇠(28)로 여는 자물쇠
	public const int JJ_SNOW_RABBIT					= 26;	// 열쇠 두개로 여는 자물쇠
	public const int JJ_SNOW_RABBIT_ATTACK_COOKIE	= 27;	// 열쇠 (BM_CheckKey)
	public const int JJ_SNOW_RABBITATTACK_COOKIE_CNT	= 11;	// i6B_45 : 십의 자리, 일의 자리 모두

	//-------------------------------------------
	// m_asprBlocks 인덱스
	//-------------------------------------------
	public const int MID_CHOCO_BLOCK_IDX		= 26;	// 몬스터요리_01
	public const int JJ_STAGE2_OVEN_IDX			= 186;	// 완성요리11_186
	/// <summary>
	/// Each sprite index here is the i4B_123 value minus one. For example, H 8 gives 7 and I 9
	/// gives 8, and the broken-milk run K 11..P 16 maps to 10..15.
	/// </summary>
	public const int COCOAPOWDER_HOLE_IDX_1		= 7;	// i4B_123 H (8)
	public const int COCOAPOWDER_HOLE_IDX_2		= 8;	// i4B_123 I (9)
	public const int BROKEN_MILK_IDX_1			= 10;	// i4B_123 K (11)
	public const int BROKEN_MILK_IDX_2			= 11;
	public const int BROKEN_MILK_IDX_3			= 12;
	public const int BROKEN_MILK_IDX_4			= 13;
	public const int BROKEN_MILK_IDX_5			= 14;
	public const int BROKEN_MILK_IDX_6			= 15;	// i4B_123 P (16)
	/// <summary>
	/// These two sprite indexes do not follow the minus-one pattern above, so they cannot be
	/// derived from the block value.
	/// </summary>
	public const int JJ_CARAMEL_BUBBLE_BASE_IDX	= 275;	// i4B_123 V (22)
	public const int P4_VOLCANO_ASH_IDX			= 277;	// i4B_123 24

	//-------------------------------------------
	// 내부 열거형
	//-------------------------------------------
	public enum _eCookieDir
	{
		End = 5,
	}

	public enum eSortingOrder
	{
		HideBlockBack = 0,
		TopPipeHeadBack = 1,
	}

	public enum eCookieSortingOrder
	{
		MACHINE = 0,
	}

	public enum eSpawnRatio
	{
		SPC_ASH = 24,		// i4B_123 화산재
	}

	public enum eSoundEffect
	{
		SOUND_SHOWTIME_FIRE = 0,
		SOUND_SLOT = 1,
	}

	//-------------------------------------------
	// 물방울 통로 타일 키 (x, y)
	//-------------------------------------------
	public struct PosKey : System.IEquatable<PosKey>
	{
		public int iX;
		public int iY;

		public PosKey(int iX, int iY)
		{
			this.iX = iX;
			this.iY = iY;
		}

		public bool Equals(PosKey other)
		{
			return iX == other.iX && iY == other.iY;
		}

		public override bool Equals(object obj)
		{
			// A null or boxed non-PosKey argument fails the type test, so this returns false.
			return obj is PosKey && Equals((PosKey)obj);
		}

		public override int GetHashCode()
		{
			// Equal keys always hash equal because both fields feed the hash. For example, (3, 7)
			// gives 3007; keys with iY outside 0..999 can share a hash, and Equals still tells
			// them apart.
			return iX * 1000 + iY;
		}
	}

	// _Counter 의 값 (쓰는 곳 없음)
	public class Counter
	{
	}

	//-------------------------------------------
	// 프레임마다 도는 처리의 코루틴
	//-------------------------------------------
	IEnumerator BM_CoProcess_Boss()
	{
		// Each of these loops calls its step once per frame. It runs until StopCoroutine is
		// called, or until the GameObject is deactivated or destroyed.
		while (true)
		{
			BM_Process_Boss();
			yield return null;
		}
	}

	IEnumerator BM_CoProcess_BossAutoMove()
	{
		while (true)
		{
			BM_Process_BossAutoMove();
			yield return null;
		}
	}

	IEnumerator BM_CoCheckCookieHint()
	{
		while (true)
		{
			Process_CheckCookieHint();
			yield return null;
		}
	}

	IEnumerator BM_CoCheckShowTileDir()
	{
		while (true)
		{
			Process_CheckShowTileDir();
			yield return null;
		}
	}

	IEnumerator BM_CoProcessGameEndRemoveSpecialCookie()
	{
		while (true)
		{
			// This step runs every frame for as long as the coroutine lives, so it must be a cheap
			// no-op when there is nothing to remove.
			BM_ProcessGameEndRemoveSpecialCookie();
			yield return null;
		}
	}
}
