using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//-------------------------------------------
// 게임 컨트롤러
//-------------------------------------------
public partial class BM_cGameController : MonoSingleton<BM_cGameController> 
{
	//-------------------------------------------
	// 개발자 테스트
	//-------------------------------------------
	public bool		_TestMode;
	public bool		_PVPMode;
	public int		_TestStage;		// 테스트할 스테이지 번호 [0]번부터 시작
	public int[]	_TestPVPStage = new int[2];	// PVP테스트
	
	public Camera	_3DCamera;		// 128 작업
	public Camera	_CharCamera;	// 캐릭터 렌더링용
	
	private float	_3DCameraSize;
	private float	_CharCameraSize;
	
	private int		_PVPStageProcess;

	float fOldTime = 0f;
	public bool _CheckBlock;
	
	//-------------------------------------------
	// 맵정보
	//-------------------------------------------
	public const int		MAXSIZE_W			= 50;		// 최대 프레임 사이즈
	public const int		MAXSIZE_H			= 50;		// 최대 프레임 사이즈
	
	public const int		TILE_SIZE			= 74;										// 한 타일에 셀 사이즈		
	public const float		CHAR_TILE_SIZE_RTO = 1.05f;
	
	// 스크롤   dk    []<< 최대 11장까지 보임
	public const int		MAXSCR_W			= 9;
	public const int 		MAXSCR_H			= 9;
	
	/// <summary>
	/// The check area is two tiles wider and taller than the 9 x 9 scroll size.
	/// </summary>
	public const int	 	CHK_SCR_W			= 11;
	public const int 		CHK_SCR_H			= 11;

	public const int		BOSS_MAXSCR_GAP_W	= 11;
		
	// 캐릭터 이동  dk 배경 좌측으로 이동가능 3칸이라는 뜻 
	public const int	MIN_CHAR_MOVEX	= ( -200 );		
	public const int 	MAX_CHAR_MOVEX	= ( 200 );		// 배경우측 200px 만큼 이동
	// 플레이어 켈릭터 Y 위치 
	public const float	POSY_CHAR		= ( 265 );		
	
	public const int 	MAX_SWPAN_INDEX	= ( 100 );		//caution 타일이라는 건 모름 
	
	public const int 	MAX_PUZZLE_INDEX	= 50;		// 맵에 배치될 수 있는 퍼즐 최대 갯수 
	public const int 	MAX_PUZZLE_ORDER 	= 80;		// 동시에 등록 가능한 퍼즐의 갯수
	public const int 	MAX_PUZZLE_ROOT_PASS= 16;		
	public const int 	MAX_PUZ_ROOT		= 800;

	// 블럭 
	public const int 	MAX_BLOCK_LAYER = 5;
	public const int 	DRAW_BLOCK_GAPY = -3;
	
	public GameObject[] m_agoCharEffect;	// 캐릭터스킬이펙트
	public GameObject[] m_agoIngameEffect;	// 보스 등장하게 되만 나타나는 인게임 이펙트(굳지않은 밀크 등등..)
	public Sprite[] m_asprCharSkill_Img;	// 캐릭터 스킬 이미지
	public Sprite[] m_asprCookies;	// 쿠키이미지
	public GameObject m_goCookies;	// 쿠키 꺼낼곳
	public Sprite[] m_asprBlocks;	// 블럭 이미지
	public GameObject m_goBlocks;	// 블럭 꺼낼곳
	public GameObject m_goBaseObj;	// 베이스 오브젝트
	public Sprite[] m_asprTextImage;	// 인게임 상단 이미지맵핑
	public Transform trCellRoot;	// 셀 전용 Transform
	public Transform trCookieRoot;	// 쿠키 전용 Transform
	public Transform trCharCam;		// 캐릭터 Camera Transform
	
	public Transform trCookiePool;
	public Transform trIngameEf18Pool;
	public Transform trBlockPool;
	public Transform trIngameObjPool;
	public Transform trEtc;
	
	public AnimationClip		m_MissionanimClip;				// Mission 타일 ani
	public int	m_iSpawnRatioMax;
	public _sSpawnRatio			m_sSpawnRatio;				// 쿠키 스폰비율
	public _sGameManager	m_sGameManager = new _sGameManager();	// 스테이지 관리
	
	public bool			m_bMovingMap;				// 맵 횡스크롤 Flag  dk
	public bool			m_bMovingStartMapPos;		// 맵이 시작시 돌아가면서 위치 찾아가는 Flag // dk
	public int			m_iMovingMapPosIndex;		// 찾아가야 하는 타일 인덱스 
	public bool			m_bMissionSettingMoveMap;	// 미션설명용 맵이동

	int[]	m_iCookieDirAutoMove = new int[5]	{0, 0, 0, 0, 0};

	//-------------------------------------------
	// 쿠키 매치 여부 체크..
	//-------------------------------------------
	bool[,]	m_abChkMatching;
	bool[,]	m_abChkMatchingBase;
	bool[,]	m_abChkMatchingCheck;
	bool	m_bCheckNoMatchingCookie;

	// 블럭 정보
	public int	m_iProcessStopCnt;		// 춘프가 끝났는지 체크할 때
	public bool	bSettingMission;
	
	public bool	m_bPlayStartDontTouch;	// 시작시 터치..
	public bool	m_bCheckGameEnd;
	public bool m_bUsingCharSkill;
	public bool	m_bShowMission;

	public int	m_iIngameStageNum;
	public int	m_iIngameMaxMapNum;	// 음..이동 길이..
	public int	m_iIngameMapNum;
	/// <summary>
	/// 25 entries, all starting at 1.
	/// </summary>
	public int[]	m_aiIngameMoveType = new int[25] { 1, 1, 1, 1, 1,
													   1, 1, 1, 1, 1,
													   1, 1, 1, 1, 1,
													   1, 1, 1, 1, 1,
													   1, 1, 1, 1, 1 };

	public int		m_iMissionKind;

	public int		iGameEnd;
	public int		m_iAutoMatchingCnt;			// 뭐 어쨌든...매칭 체크...

	public int		m_iGameEndAutoMatchingCookieKindCnt;
	public int		m_iGameEndAutoMatchingCnt;

	public int		m_iGameScore;

	public int		m_iMaxMoveCnt;
	public int		m_iMoveCnt;
	public bool		m_bGameContinue;

	public int		m_iMapSizeW;
	public int		m_iMapSizeH;

	public int		m_iStartTile1;
	public int		m_iStartTile2;

	public int		m_iRunCnt;
	public bool		m_bRunCntCheck;

	public int		m_iMaxCookieKind;
	/// <summary>
	/// 11 entries, the same length as m_aiShufflingCookieKindCnt.
	/// </summary>
	public int[]	m_aiCookieKindData = new int[11] { 100, 10, 20, 30,  40, 50, 60, 70, 80, 90, 100 };

	public int		[]m_aiShufflingCookieKindCnt	= new int[11];
	/// <summary>
	/// 64 x 64 and 64 entries, larger than the 50 x 50 map limit.
	/// </summary>
	public bool		[,]m_abChkShuffling				= new bool[64,64];
	public int		[]m_aiChkShufflingCnt			= new int[64];

	public bool		m_bBoom;	// 폭탄먹었는지 Flag
	bool			m_bSetCharTestLvBlc;
	int				m_iSetCharTestLvBlcMoveCnt;

	public bool		bUserTouchingMovingCookie;		// Check 쿠키 이동 애니 먹고 있는지
	public bool		bUserTouchingMixCookie;			// Check 믹스 쿠키 이펙트 재생중
	public bool		bCookieWaitMatching;			// Check 쿠키가 폭발할 예비 쿠키들
	public bool		bChkAutoMoveCookie;
	public bool		bShowtimeMatching;
	public int		m_bChkMovingCookieCnt;			// Check 쿠키 이동 애니 메이션 갯수
	public int		iExplodeCalCnt;					// Check 쿠키 계산 횟수

	public bool		bSpawnStop;

	public bool		bShowCookieHint;				// Check 타이머 체크
	public bool		m_bCheckShuffling;				// Check 쿠키 섞기

	public bool		bShowtimePlay;
	public int		iShowtimeCnt;
	public int		iShowtimeType;

	public bool		bGameEndLinkMatchAgain;
	public int		iGameEndLinkMatchCnt;
	public int		iGameEndLindMatchType;

	public float	fShowCookieHintTime;
	public int		iCheckHintCnt;
	
	GameObject[]	goCookieHint;
	public List<GameObject>	m_lIngameObj;

	//-------------------------------------------
	// 타일 방향 화살표(타일 점령하면 스킬 설명)
	//-------------------------------------------
	public float	m_fShowTileDirTime;
	public int		m_iShowTileDirCnt;
	public GameObject[]	m_agoTileDirArrow;
	public _sPos[]	m_asTileDirArrow;

	//-------------------------------------------
	// 퍼즐맵
	//-------------------------------------------
	public bool		m_bPuzzleMap;
	public bool		m_bPuzzleTcMoveAni;			// 터치해서 퍼즐 움직여지는지 체크

	public int		m_iTempPuzRootIdx;

	/// <summary>
	/// 100 x 50 (MAX_SWPAN_INDEX by MAXSIZE_H). Every element starts as null until a list is
	/// assigned to it, and the same holds for m_alPuzzleRoot.
	/// </summary>
	public List<_sPuzzleInfo>[,]	m_alPuzInfo = new List<_sPuzzleInfo>[MAX_SWPAN_INDEX,MAXSIZE_H];
	public BetterList<_sPuzzleRootInfo>[,]	m_alPuzzleRoot = new BetterList<_sPuzzleRootInfo>[MAX_SWPAN_INDEX,MAXSIZE_H];
	public _sPuzzleRootManager[] m_PuzzleRootManager = new _sPuzzleRootManager[MAX_PUZ_ROOT];

	public Sprite[] m_asprPuzzleMilkAni;					// 퍼즐맵용 밀크이미지 애니메이션

	public _sPipeInfo[]	m_asPipeInfo = new _sPipeInfo[MAX_PUZZLE_INDEX];

	public List<_sMugInfo> m_lMugInfo = new List<_sMugInfo>();			// 커피잔
	public List<_sMirrorInfo> m_lMirrorInfo = new List<_sMirrorInfo>();		// Mirror(거울) info
	public List<_sArrowInfo> m_lArrowInfo = new List<_sArrowInfo>();		// Arrow(방향지정화살표) info

	//-------------------------------------------
	// 돌맵
	//-------------------------------------------
	public bool			m_bStonePuz;
	public bool			m_bStonePuzMoveDir;		// 돌맵은 이동후 방향화살표 발생.(돌맵용 터치이동중 Flag)
	public bool			m_bStoneDontTouch;

	public int			m_iStonePuzComplete;

	public int			m_iStoneSelIdx;
	public int			m_iStoneSelObjIdx;

	public int			m_iStoneMovingIdx;		// 이동중인 오브젝트
	public int			m_iStoneTouchMvX;
	public int			m_iStoneTouchMvY;

	public List<_sStonePuzInfo>	m_lStonePuzObjInfo = new List<_sStonePuzInfo>();

	//-------------------------------------------
	// 초콜릿맵
	//-------------------------------------------
	public bool			m_bVolcanoChoco;

	public int			m_iVolcanoChocoCheckShowTime;
	public int			m_iVolcanoChocoCheckShowTime2;
	
	public int			m_iVolcanoChocoBlockStep;

	public List<_sVolcaChocoInfo>	m_lVolcaChocoInfo = new List<_sVolcaChocoInfo>();
	public List<_sVolcaChocoCheck>	m_lVolcaChocoCheck = new List<_sVolcaChocoCheck>();
	public List<_sPos>	m_lVolcaChocoRemove = new List<_sPos>();

	//-------------------------------------------
	// Slot 머신맵
	//-------------------------------------------
	public bool			m_bSlotMachine;

	public List<_sSlotMachineInfo>	m_lSlotMachineInfo = new List<_sSlotMachineInfo>();
	public int			m_iSlotMachineMaxIdxCnt;

	//-------------------------------------------
	// 타임어택맵
	//-------------------------------------------
	public bool			m_bTimeAttack;
	public bool			m_bConceptTimeStop;		// 시간이 멈추는 케이스
	public float		m_fMaxConceptTime;
	public float		m_fConceptTime;
	public bool			m_bConceptTimeCheck;
	
	public bool			m_b321ShowDelay;		// 3, 2, 1 보여주는거 딜레이 시간

	// 보스 캐릭터
	public _sIngameBossChar	sIngameBossChar = new _sIngameBossChar();

	public int				m_iCurUsingCharOrder;					// 세팅된 캐릭터 순서 정보
	public List<int>		m_lUsingCharOrder = new List<int>();	// 게임에 표시될 케릭터

	public GameObject		m_goBgBlack;
	public GameObject		m_goUsingSkillEf;	// 캐릭터 스킬 사용 이펙트 Slider..
	public GameObject		m_goUsingBossSkillEf;// 보스 스킬 사용 이펙트 Slider..
	public UIPanel			m_cIdlePanel;		// 21px 픽셀 애니 재생..
	public Sprite			m_texSkillChar24_2;
	public Sprite			m_texSkillChar24_1;

	public int				m_iMaxMissionCnt;
	public int[]			m_aiCurMissionCnt = new int[5] {0, 0, 0,
															0, 0};
	public GameObject		goSkillMoveEf;	// 캐릭터 스킬 사용시 쿠키쪽으로 이동시켜주는 32픽셀 뿅뿅이
	
	// 인게임 미션 목표창..
	public int				m_iBossStageManagerIdx;
	public int[]			m_aiSetBossArrIdx = new int[] { 4, 5, 6, 7, 8, 9, 18 };

	// Map Out Line 리스트
	public List<GameObject>	m_lMapOutLine = new List<GameObject>();

	
	public int	m_iShowtimeSubIdx;
	
	// BOSS
	public bool	m_bPRMCheckBossCrazy;
	public bool	m_bBossDie;
	public bool	m_bUsingCheese;
	public bool	m_bBossWaitStartTalk;
	public bool	m_bBossShowScn;

	public bool	m_bUsingMilk;				// 밀크 점령맵인지 체크
	/// <summary>
	/// Dimensions are 2 x 5 x 5.
	/// </summary>
	public int[,,] m_aiCheckSpreadMilk = new int[2,5,5];		// 밀크가 굳어졌는지 체크
	public bool m_bCheckStartSpreadMilk;	// 조각난 블럭 합치기 체크
	public bool m_bCheckMixMilk;			// 밀크 섞이기 체크..
	public int	m_iUIMissionChkCnt;
	public int	m_iCurMilkIndex;
	public int	m_iCurSucMilkIndex;
	
	public List<_sSpreadMilk>	m_lSpreadMilk = new List<_sSpreadMilk>();

	_sSpreadMilk	m_sSpreadMilkValue = new _sSpreadMilk();
	
	public Texture2D			TexMoveMilk;	// 밀크 흐르는 색 정보 스트림..

	public int					m_iDestMilk;
	public bool					bSpreadMilk;

	_sSpreadMilkEf[,,]			m_asMilkEf;		// 밀크 파동 이펙트
	
	// 보스전 - 병아리
	public _sDuckInfo[]			m_asDuckInfo = new _sDuckInfo[MAX_DUCK_CNT];


	public int				m_iCollectCookieStageType;	// Collect Cookies 스테이지만 사용..
	public int[]			m_aiCollectCookieKind = new int[7];	// 이스킬..

	// 아이템 사용
	public int				m_iItemUsingPosX = 0;
	public int				m_iItemUsingPosY = 0;
	public int				m_iItemState;
	public int				m_iItemIndex = 0;

	public GameObject		m_goItemSelEf;			// 아이템 이펙트
	public GameObject		m_goItemUseText;		// 아이템 Text 보여줌

	AnimationClip m_animClipTempBlock;

	//-------------------------------------------
	// 프리팹 풀링완료시 배치할곳
	//-------------------------------------------
	public ObjectPooling	m_opCookie;
	public ObjectPooling	m_opIngame18Ef;
	public ObjectPooling	m_opIngameObj;
	public ObjectPooling	m_opMapOutline;

	/// <summary>
	/// First index is the block layer, 0..MAX_BLOCK_LAYER-1, that is 0..4.
	/// </summary>
	public _sBlockInfo[,]		m_asBlockObj = new _sBlockInfo[MAX_BLOCK_LAYER, MAXSIZE_H];// 블럭을 뜻함
	public _sBlockInfo[,]		m_asTempBlockObj = new _sBlockInfo[MAX_BLOCK_LAYER, MAXSIZE_H];

	/// <summary>
	/// Indexed [x, y] up to 50 x 50. Entries are null until a cookie is placed.
	/// </summary>
	public BM_cCookie[,]		m_acCookie = new BM_cCookie[MAXSIZE_W,MAXSIZE_H];
	
	public GameObject		goTileGuide;
	GameObject				m_goTempBoom;

	public _sTileInfo[,]	m_asTile = new _sTileInfo[MAXSIZE_W,MAXSIZE_H];

	public _sTileInfo[,]	m_asPvpTile = new _sTileInfo[MAXSIZE_W,MAXSIZE_H];
	// Lists
	public BetterList<BM_cCookie>		lMovingCookie		= new BetterList<BM_cCookie>();
	public List<_sShowtimeExplode>		lShowtimeExplode	= new List<_sShowtimeExplode>();

	public _sCookieHint		m_sCookieHint = new _sCookieHint();	// 쿠키 힌트
	public _sCookieHint		m_sTempHint = new _sCookieHint();	// 쿠키 힌트 임시값
	/// <summary>
	/// Size repeats MAX_CHECKHINT_ARR_CNT (128); keep both in step.
	/// </summary>
	public _sCookieHint[]	m_asCheckCookieHint = new _sCookieHint[128];	// 최대 128개 쿠키 가변성 체크 변수

	// SPAWN LOCATION AND SPEED
	public float[,]		afSpawnSpeeds = new float[BM_cGameController.MAXSIZE_W, 4];  // 쿠키 스폰 속도 제어 변수 ************
	public bool[]		abSpawnStop = new bool[4];	// 쿠키 스폰 광클마 방생 정지..

	public bool		bSpawnStopDelay;

	public int		iSpawnTempIdx;

	public bool[,]	m_bCheckFlag = new bool[MAXSIZE_W,MAXSIZE_H];			

	public int		iLoseProCnt;			// 게임 패배 연출 카운트
	public const int CHAR_GAGE_RATIO = 100;

	public int		m_iCookieColorCnt;	// 현 스테이지에 나타나는 쿠키 종류 갯수

	private Vector3 m_v3SetValue = new Vector3();

	/// <summary>
	/// One slot per whole degree, so an index must stay in 0..359.
	/// </summary>
	public float[] m_afSin = new float[360];
	public float[] m_afCos = new float[360];
	public float[] m_afTan = new float[360];

	public int	iShowtimeValue;
	
	public System.Text.StringBuilder 	m_strbIngameString = new System.Text.StringBuilder();

	//--- TEST FOR SWITCH CULLING
	public List<_sPos>			m_lCheckPos = new List<_sPos>();
	public List<int>			m_lCheckIdx = new List<int>();

	int	iMvSelIdx1;
	int iMvSelIdx2;
	int	iMvTarIdx1;
	int iMvTarIdx2;

	// DATATABLE CSV ( 개발자 테스트용 )
	public string[,]	m_ArrstrCsvOutput;

	int			m_iPianoEfSndCnt;
	byte[] m_abyCookieAtlasImgBuff;
	byte[] m_abyImgBuff;

	GameObject[,]	m_agoHideBlock;

	private const float fRainBowStartWaitTime = 0.3f;
	private const float fRainBowMidWaitTime  = 1f;
	
	GameObject[]	m_agoRainbowCenter;
	int				m_iRainbowCenterIndex;

	//덱 전략으로 인한 수정
	List<BM_eCookieKind> RandomSpecialCookieList = new List<BM_eCookieKind>();

	/// <summary>
	/// Starts true.
	/// </summary>
	public bool m_bNoMoveNoShow = true;                                                   //runcnt가 1이고 폭발, 생성된 쿠키가 없으면, true

	public _sCharPosInfo m_asIngameCharPosInfo = default(_sCharPosInfo);
	
	
	// 사용 상수들.....
	public const int GAGE_UP_POINT				= 100;

	public const float		MAP_MOVE_SPEED = 40f;
	
	public const int		MAX_DUCK_CNT = 10;

	public const int START_PUZ_MAPDATA = 200;

	// 바나나 우유 이펙트용 최대 배열값// 롱롱..
	public const int MAX_MILKEF_CNT = 10;
	public const float SKILL_EF_BG_BLACK_TIME = 0.2f;

	/// <summary>
	/// π/180, the radians in one degree.
	/// </summary>
	public const float DEG2RAD				= 0.0174533f;					// 1도
	/// <summary>
	/// 180/π, the degrees in one radian.
	/// </summary>
	public const float RAD2DEG				= 57.2958f;				// 1라드
	public const int MAX_TILEDIRARROW		= 16;
	//------------------------------	
	// Cookie Matching
	//------------------------------	
	public const int eCMATCHING_NONE		= 0;
	public const int eCMATCHING_NORMAL		= 1;
	public const int eCMATCHING_2X2			= 2;
	public const int eCMATCHING_COL			= 3;
	public const int eCMATCHING_ROW			= 4;
	public const int eCMATCHING_TL			= 5;
	public const int eCMATCHING_1X5			= 6;
	public const int eCMATCHING_SPECIAL		= 7;
	//------------------------------
	// Special Cookie
	//------------------------------	
	public const int eSCOOKIE_NONE			= 0;
	public const int eSCOOKIE_ROW			= 1;
	public const int eSCOOKIE_COL			= 2;
	public const int eSCOOKIE_3X3			= 3;
	public const int eSCOOKIE_RAINBOW		= 4;
	public const int eSCOOKIE_ROW_COL		= 5;
	public const int eSCOOKIE_ROWCOL_3X3	= 6;
	public const int eSCOOKIE_ROWCOL_RAINBOW= 7;
	public const int eSCOOKIE_3X3_3X3		= 8;
	public const int eSCOOKIE_3X3_RAINBOW	= 9;
	public const int eSCOOKIE_RAINBOW_RAINBOW= 10;
	
	/// <summary>
	/// Lower sorting orders draw first, so blocks (-20000) sit under milk (-15100), milk under
	/// cookies (-7499), and particles (-1) on top. Keep this ordering when changing any value.
	/// </summary>
	public const int BLOCK_SORTINGORDER_S		= -20000;		// Cookie on Block 때문에 추가
	public const int MILK_SORTINGORDER_S		= -15100;		// Milk Block Top 연출 때문에 추가
	public const int COOKIE_SORTINGORDER_S		= -7499;
	public const int PARTICLE_SORTINGORDER_S	= -1;
	
	/// <summary>
	/// Added to a sorting order to lift an effect above its layer. It stays well inside the 7500
	/// gap between the milk and cookie bases.
	/// </summary>
	public const int CHAR_SKILL_USE_SORTINGORDER_GAP = 100;		// 캐릭터 스킬 이펙트 보여줄 때 소팅오더 올리기위한 갭 값
	

	//-------------------------------------------
	// 스폰 비율 
	//-------------------------------------------
	public const int SPAWNRATIO_W = 24;
	public const int SPAWNRATIO_H = 99;

	public const int TIMEATTACK_READY_SEC = 3;		// 타임어택시 Ready화면에 보여줄 시간
	public const int CLIP_IMG_SIZE = 75;
	public const int MAX_CK_ATLAS_W		= 512;
	public const int MAX_CK_ATLAS_H		= 512;

	public const int MAX_CHECKHINT_ARR_CNT	= 128;
	public const int MAX_CHECKHINT_CNT		= 9;

	public const int GAP_Y_VOLCANO			= 30;

	public const int BIG_BOSS_STAGE_INDEX1 = 4;
	public const int BIG_BOSS_STAGE_INDEX2 = 89;
	public const int BIG_BOSS_STAGE_INDEX3 = 169;
	public const int BIG_BOSS_STAGE_INDEX4 = 319;

	//==============================================
	// 초기화방식 바꿈..
	//==============================================
	public const int MAX_COOKIE_OP_CNT	= 512;
	public const int MAX_INGAME18EF_OP_CNT= 256;
	public const int MAX_INGAMEOBJ_OP_CNT= 100;
	public const int MAX_MAPOUTLINE_OP_CNT= 900;

	// char
	public const int MAX_EFF_CHAR_CNT	= 101;

	// ingame
	public const int MAX_EFF_INGAME_CNT	= 117;

	// misson
	public const int MAX_MISSION_MAP_CNT	= 5;

	public const int SCORE_COOKIE_MATCHING = 30;
	public const int SCORE_BLOCK = 90;
	public const int SCORE_TIMEATTACK_SEC = 1500;
	public const int SCORE_MISSION = 1500;
	public const int SCORE_GAME_MATCHING = 3500;

	public const int MAX_PVP_ATT_GAGE = 7000;

	/// <summary>
	/// Direction codes 0..8, with 0 meaning no direction.
	/// </summary>
	public const int DIR_NONE	= 0;
	public const int DIR_S		= 1;
	public const int DIR_N		= 2;
	public const int DIR_W		= 3;
	public const int DIR_E		= 4;
	public const int DIR_7		= 5;
	public const int DIR_5		= 6;
	public const int DIR_11		= 7;
	public const int DIR_1		= 8;

	// Passage - Gate Using Cookie Jump
	public Dictionary<PosKey, PosKey> _WaterDropGate = new Dictionary<PosKey, PosKey>();

	//-=- WaterDrop
	private int _WaterDropSpawnCount = 1;
	private int _WaterDropCount = 0;
	private bool _InsertWaterDrop = false;
	private int _WaterDropMissionCount = 0;
	
	private Dictionary<int, Counter> _Counter = new Dictionary<int, Counter>();
	
	int iCheckArrowEf;

	bool _UseStartTutorial;

	float m_fShowTime;

	#region Control

	public bool m_bIsDragCkTch;
	public bool m_bTouchPressCkTch;

	public int m_iTouchTypeCkTch;
	public int[] m_ArriDragOriginCkTch = new int[2];

	public int m_iTouchXCkTch;
	public int m_iTouchYCkTch;
	#endregion

	BM_cTimeCall acTimeCall;

	//-------------------------------------------
	// Unity Method
	//-------------------------------------------
	private void Awake () 
	{
		Debug.Log("ScreenSize w" +System.Convert.ToString(Screen.width) +" h" +System.Convert.ToString(Screen.height));

		// The base sizes must be cached before the first ScreenResize. Reading them afterwards
		// would capture an already scaled size and scale it again.
		_3DCameraSize = _3DCamera.orthographicSize;
		_CharCameraSize = _CharCamera.orthographicSize;
		ScreenResize();		

		System.GC.Collect();

		//기본 레드쿠키 추가
		RandomSpecialCookieList.Add(BM_eCookieKind.eRED_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eORANGE_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eYELLOW_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eGREEN_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eBLUE_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eDARKBLUE_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.ePINK_ROW);
		RandomSpecialCookieList.Add(BM_eCookieKind.eRED_COL); 
		RandomSpecialCookieList.Add(BM_eCookieKind.eORANGE_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.eYELLOW_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.eGREEN_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.eBLUE_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.eDARKBLUE_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.ePINK_COL);
		RandomSpecialCookieList.Add(BM_eCookieKind.eRED_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eORANGE_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eYELLOW_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eGREEN_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eBLUE_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eDARKBLUE_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.ePINK_3X3);
		RandomSpecialCookieList.Add(BM_eCookieKind.eRAINBOW);

		// The scene name is recorded before the popups are closed and data is loaded.
		MonoSingleton<BM_cAppController>.Instance.strSceneName = "0_InGame";
		
		MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup(false, "", 0.0f, 0.0f);			
		MonoSingleton<BM_cAppController>.Instance.SetSubSysPopup2(false, "", 0.0f, 0.0f);			

		BM_GameController_LoadData(0);
		GameController_Init();


		// Reset after loading and init have both run.
		MonoSingleton<BM_cAppController>.Instance.is_clear_nowstage = false;	// 스테이지 클리어 리셋
	}


	private void Start () 
	{
		BM_SettingGameController();

		// Cleared only after BM_SettingGameController returns.
		MonoSingleton<BM_cAppController>.Instance.bLoadingScene = false;
	}

	/// <summary>
	/// Scales both orthographic cameras when the long-to-short screen ratio goes past 1.77 (about
	/// 16:9). For a 2400x1080 screen the ratio is 2.222, the multiple is 2.222 / 1.77 = 1.255, and
	/// each size becomes 1.255 times its cached base. At or below 1.77 the cameras are left as they
	/// are.
	/// </summary>
	void ScreenResize()
	{
		float min = Mathf.Min(Screen.height, Screen.width);
		float max = Mathf.Max(Screen.height, Screen.width);
		float ratio = max / min;

		if(ratio > 1.77f) {
			float normal_mutiple = ratio / 1.77f;
			// Always scales the cached base size, never the current size, so repeated calls every
			// fixed step do not compound.
			_3DCamera.orthographicSize = _3DCameraSize * normal_mutiple;
			_CharCamera.orthographicSize = _CharCameraSize * normal_mutiple;
		}
	}

	private void FixedUpdate()
	{
		// Runs on every fixed step, even when the throttle below returns early, so screen size
		// changes are picked up without waiting for the next game step.
		ScreenResize();
		// Process_GameController runs at most once per 0.09 s of Time.time, about 11 times a
		// second. fOldTime starts at 0, so the first pass happens once Time.time reaches 0.09.
		if(Time.time - fOldTime < 0.09f)	//fixed로 처리를 바꾼이유 느린폰에서 너무 빠르게 처리됐다. 10월5일
			return;

		fOldTime = Time.time;

		Process_GameController();
	}
	private void Update()
	{
		// One-shot request for an extra game step outside the FixedUpdate throttle. The flag is
		// cleared after the call, so each set produces exactly one extra pass.
		if(_CheckBlock)
		{
			Process_GameController();
			_CheckBlock = false;
		}
	}



	public bool bPlayGame = true;

	public void OnDestroy()
	{
		m_agoCharEffect = null;
		m_agoIngameEffect = null;
		m_asprCharSkill_Img = null;
		m_asprCookies = null;
		m_goCookies = null;
		m_asprBlocks = null;
		m_goBlocks = null;
		m_goBaseObj = null;
		m_asprTextImage = null;
		
		for(int i = 0; i < m_lStonePuzObjInfo.Count; i++)
		{	
			if(m_lStonePuzObjInfo[i].goStoneShowObj != null)
			{
				// Each goStoneShowObj is expected to carry a SpriteRenderer; GetComponent returns
				// null otherwise and the .sprite access throws.
				if(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite != null)
				{
					// The texture is reached through the sprite, so it must be destroyed before
					// the sprite. Once the sprite is gone, sprite.texture can no longer be read.
					DestroyImmediate(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite.texture);
					DestroyImmediate(m_lStonePuzObjInfo[i].goStoneShowObj.GetComponent<SpriteRenderer>().sprite);
				}

				// Destroy is deferred to the end of the frame, unlike the immediate destroys
				// above.
				Destroy(m_lStonePuzObjInfo[i].goStoneShowObj);
			}
		}
	}
}
