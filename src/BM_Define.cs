//-------------------------------------------
// 게임 공통 열거형 / 상수
// Values agree with the callers (see each comment); where nothing constrains a value it runs from 0.
//-------------------------------------------

//-------------------------------------------
// 쿠키
//-------------------------------------------

// Order of the crumbs / color-change effects (Eff_035_Crumbs_Red.. Eff_041_Crumbs_Pink) and BM_cCookie's color switch.
// The member count is m_iCookieColorCnt (Enum.GetValues(...).Length): only the seven colors.
public enum BM_eCookieColor
{
	/// <summary>
	/// 0..6 indexes the seven color effects, so inserting a color shifts every later one.
	/// </summary>
	eCOOKIE_RED			= 0,
	eCOOKIE_ORANGE		= 1,
	eCOOKIE_YELLOW		= 2,
	eCOOKIE_GREEN		= 3,
	eCOOKIE_BLUE		= 4,
	eCOOKIE_DARKBLUE	= 5,
	eCOOKIE_PINK		= 6,
}

// kind = color + 1 + level * 7 (m_iCookieColorCnt): level 0 normal (1..7), 1 ROW (eSCOOKIE_ROW), 2 COL, 3 (unnamed), 4 3X3.
// Sprite of a kind is m_asprCookies[kind - 1]; kinds >= 64 are objects, not cookies.
public enum BM_eCookieKind
{
	eCOOKIE_NONE		= 0,

	/// <summary>
	/// Worked: eBLUE_ROW = 4 + 1 + 1 * 7 = 12.
	/// </summary>
	eRED_ROW			= 8,
	eORANGE_ROW			= 9,
	eYELLOW_ROW			= 10,
	eGREEN_ROW			= 11,
	eBLUE_ROW			= 12,
	eDARKBLUE_ROW		= 13,
	ePINK_ROW			= 14,

	eRED_COL			= 15,
	eORANGE_COL			= 16,
	eYELLOW_COL			= 17,
	eGREEN_COL			= 18,
	eBLUE_COL			= 19,
	eDARKBLUE_COL		= 20,
	ePINK_COL			= 21,

	/// <summary>
	/// Level 4: eRED_3X3 = 0 + 1 + 4 * 7 = 29; eRAINBOW (36) is the first value after the last 3X3.
	/// </summary>
	eRED_3X3			= 29,
	eORANGE_3X3			= 30,
	eYELLOW_3X3			= 31,
	eGREEN_3X3			= 32,
	eBLUE_3X3			= 33,
	eDARKBLUE_3X3		= 34,
	ePINK_3X3			= 35,

	eRAINBOW			= 36,

	// first of seven kinds each: base + color
	eJELLY_COKKIE_GREEN	= 37,
	/// <summary>
	/// Each base is the previous one plus 7: 37, 44, 51, and WATERDROP (58) follows the last block.
	/// </summary>
	eBBT_COOKIE_CHOCO	= 44,
	eDOUGH_COOKIE_START	= 51,

	WATERDROP			= 58,
	NOTHING				= 59,		// 셔플 중 비워둔 자리
}

// DieCookie(iType): 1 runs the special-cookie check, 2 removes with crumbs (BM_cCookie "case 2: die").
public enum BM_eCookieState
{
	DEL_SPCEIAL			= 1,
	DEL_NORMAL			= 2,
}

// BM_cCookie.BM_ShowtimeMoveCookie(iType): 0 moves then dies (DieCookie(2)).
public enum BM_eCookieMoveMentType
{
	SHOWTIME			= 0,
}

// Same numbers as BM_cGameController.DIR_* (S, N, W, E, 7, 5, 11, 1 o'clock).
public enum BM_eDIR
{
	DOWN				= 1,
	UP					= 2,
	LEFT				= 3,
	RIGHT				= 4,
	BUTTOM_LEFT			= 5,
	BUTTOM_RIGHT		= 6,
	LEFT_UP				= 7,
	RIGHT_UP			= 8,
}

// Same numbers as BM_cGameController.eCMATCHING_*.
public enum BM_eMatchingType
{
	BASIC_MATCHIME_RAINBOW	= 1,	// eCMATCHING_NORMAL
	FOUR_ADD_MATCHIME		= 2,	// eCMATCHING_2X2
	FOUR_COL_MATCHIME		= 3,	// eCMATCHING_COL
	FOUR_ROW_MATCHIME		= 4,	// eCMATCHING_ROW
	L_FOUR_MATCHIME_BOMB	= 5,	// eCMATCHING_TL
	FIVE_MATCHIME_RAINBOW	= 6,	// eCMATCHING_1X5
}

// _sShowtimeExplode.iSCookieType: same numbers as BM_cGameController.eSCOOKIE_*.
public enum BM_eComboFxKind
{
	STRIPE_H			= 1,	// eSCOOKIE_ROW
	STRIPE_V			= 2,	// eSCOOKIE_COL
	WRAPPING			= 3,	// eSCOOKIE_3X3
	BOMB				= 4,	// eSCOOKIE_RAINBOW
	STRIPE_RIGHT		= 5,	// eSCOOKIE_ROW_COL
	STRIPE_LEFT			= 6,	// eSCOOKIE_ROWCOL_3X3
	RAINBOW				= 7,	// eSCOOKIE_ROWCOL_RAINBOW
	BOMB_RIGHT			= 8,	// eSCOOKIE_3X3_3X3
	BOMB_LEFT			= 9,	// eSCOOKIE_3X3_RAINBOW
	BOMB_RIGHT_UPDATE	= 10,	// eSCOOKIE_RAINBOW_RAINBOW
}

//-------------------------------------------
// 블럭 / 타일
//-------------------------------------------

// m_asprBlocks index: BLOCK_IMG_n is sprite n.
public enum BM_eBlockType
{
	BLOCK_IMG_1		= 1,
	BLOCK_IMG_2		= 2,
	BLOCK_IMG_3		= 3,
	BLOCK_IMG_8		= 8,
	BLOCK_IMG_9		= 9,
	BLOCK_IMG_10	= 10,
	BLOCK_IMG_11	= 11,
	BLOCK_IMG_12	= 12,
	BLOCK_IMG_13	= 13,
	BLOCK_IMG_14	= 14,
	BLOCK_IMG_15	= 15,
	BLOCK_IMG_16	= 16,
	BLOCK_IMG_17	= 17,
	BLOCK_IMG_18	= 18,
	BLOCK_IMG_19	= 19,
	BLOCK_IMG_20	= 20,
	BLOCK_IMG_21	= 21,
	BLOCK_IMG_22	= 22,
	BLOCK_IMG_23	= 23,
	BLOCK_IMG_24	= 24,
	BLOCK_IMG_25	= 25,
	BLOCK_IMG_32	= 32,
	BLOCK_IMG_33	= 33,
	BLOCK_IMG_34	= 34,
	BLOCK_IMG_35	= 35,
	BLOCK_IMG_36	= 36,
	BLOCK_IMG_37	= 37,
	BLOCK_IMG_38	= 38,
	BLOCK_IMG_39	= 39,
	BLOCK_IMG_40	= 40,
	BLOCK_IMG_41	= 41,
	BLOCK_IMG_42	= 42,
	BLOCK_IMG_43	= 43,
	BLOCK_IMG_186	= 186,
	BLOCK_IMG_187	= 187,
	BLOCK_IMG_188	= 188,
	BLOCK_IMG_189	= 189,
	BLOCK_IMG_190	= 190,
	BLOCK_IMG_191	= 191,
	BLOCK_IMG_273	= 273,
	BLOCK_IMG_274	= 274,
	BLOCK_IMG_275	= 275,
	BLOCK_IMG_276	= 276,
	BLOCK_IMG_277	= 277,
	BLOCK_IMG_278	= 278,
	BLOCK_IMG_312	= 312,
	BLOCK_IMG_313	= 313,
	BLOCK_IMG_314	= 314,
	BLOCK_IMG_315	= 315,
	BLOCK_IMG_316	= 316,
	BLOCK_IMG_317	= 317,
}

// m_asBlockObj[y,x].atrLayer index (BM_SettingMapData): 1 shows i2M_123, 2 shows i4B_123.
public enum BM_eBlockLayer
{
	eOBJ			= 1,
	eUPPER			= 2,
}

// Kinds of BM_RemoveTileBlock / BM_CreateTileBlock.
public enum BM_eBlockTileKind
{
	HURDLE_1		= 6,	// remove: i6B_123 == 24 (lock opened by key 27)
	/// <summary>
	/// Taken from the controller's constant so the two values cannot drift apart.
	/// </summary>
	HURDLE_CHOCO	= BM_cGameController.KIND_CHOCO_BLOCK,
	BLAWLING_LAVA	= 8,	// remove: i6B_123 == JJ_SNOW_RABBIT (double lock)
	LAVA_BURST		= 7,	// create: volcano ash (i4B_123 = 24); remove: i6B_123 == JJ_VOLCANO_CHOCO_IDX
}

// i2M_123 / i4B_123 values.
public enum EBubbleExData
{
	eCageBird		= 6,	// i2M_123 (1..5 are duck sizes)
	eChocoBomb		= 10,	// i4B_123 drawn with sprite 9 (BLOCK_IMG_9)
}

// BM_cGameController.RemoveBlock.cs: i4B_123 value of a special block, the letter's place in the alphabet.
public enum ESpecialBlock
{
	SPECIAL_BLOCK_C	= 3,
}

// BlockBreakItem.Open(index): the other indexes passed are the jelly's remaining level 1 and 2.
public enum BlockElement
{
	Jelly			= 0,
	JellySpecial	= 3,
}

// GameObject.layer
public enum BM_eLayer
{
	UI				= 5,	// Unity's "UI" layer (LayerMask.NameToLayer("UI"))
	TILE			= 10,	// layer of the board's blocks and tiles
	CHAR			= 13,	// the in-game character layer: the boss character, its gauge bar, cookies flown to it
}

//-------------------------------------------
// 스테이지 / 미션
//-------------------------------------------

// Stage kind (m_iMissionKind), see Setting_StageKind: 0 일반(boss) 1 쿠키+보스 2 결합 3 섞기 4 캣치쿠키 5 모으기 6 협력이벤트, 8 water drops.
public enum BM_eBrickType
{
	/// <summary>
	/// 4 and 6 have no member here although stages of those kinds exist.
	/// </summary>
	NORMAL			= 0,
	COOKIE_BOSS		= 1,
	COMBINE			= 2,
	MIX				= 3,
	COLLECT			= 5,
	WaterDrop		= 8,
}

// The same stage kinds, named by what the stage plays.
public class KindAIData
{
	public enum AIData_EnumConceptKind
	{
		/// <summary>
		/// The casts keep each concept equal to its stage kind; COOKIE_BOSS (1) has no concept
		/// name.
		/// </summary>
		BossFight				= (int)BM_eBrickType.NORMAL,
		SaveDuck				= (int)BM_eBrickType.COMBINE,
		GetDuckAndSpreadMilk	= (int)BM_eBrickType.MIX,
		CollectCookie			= (int)BM_eBrickType.COLLECT,
		WaterDrop				= (int)BM_eBrickType.WaterDrop,
	}
}

// Stage kinds whose mission objects count down when they reach the mission slot (BM_CoFlyUIObject):
// the four kinds BM_cUI_Ingame builds mission slots for (2, 3, 5, 8). BUBBLE_GUM / CANDY: kinds no stage has.
public enum BM_eStageMissionKind
{
	ROTATION_FRUIT	= 2,
	FALINGTREE		= 3,
	BAMBOO_TREE		= 5,
	GOLD_TIME		= 8,
	BUBBLE_GUM		= 9,
	CANDY			= 10,
}

// A stage kind no stage has (after the kinds 0-8 and BM_eStageMissionKind's 9, 10).
public enum BM_eMISSION_KIND
{
	CLEAR			= 11,
}

public enum BM_eMax
{
	/// <summary>
	/// Also the fixed length of sBossStage; a data file with more rows does not fit.
	/// </summary>
	BOSS_STAGE		= 100,	// sBossStage entries (BM_GameController_LoadData loops over them)
}

// BM_cUI_Ingame.TransformMissionObject sprite (m_asprBlocks index).
public enum EMission1
{
	C				= 0,
	D				= 1,
}

public enum EMission3
{
	A				= 4,	// duck image 1 (BM_CheckMixDuck), the mission slot's "4B_004"
}

// BM_CoFlyUIObject(iType) of mission objects flying to the slot: count down like the literal 0 the other such flights pass.
public enum EMissionID
{
	/// <summary>
	/// Resolve to 0 and 1 through the cast, the same numbers as the score flights.
	/// </summary>
	Mission3		= (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE,
	Mission4		= (int)BM_eIngameScoreEf.NEW_CURRENT_SCORE_BIG,
}

// AdjustCookieCharUIPosGap(kind): 4 = matching_pos_rect.w, 5 = matching_pos_rect.h.
public enum EMatchingPos
{
	Elf_w			= 4,
	Elf_h			= 5,
	/// <summary>
	/// Elf and Duck share indexes 4 and 5: the same rect fields serve both.
	/// </summary>
	Duck_w			= 4,
	Duck_h			= 5,
}

// BM_CoFlyUIObject(iType): in the order of its final switch; 4 is the literal "iType != 4", 5 volcano fire,
// 8 slot machine, 9/10 the keys (9 + (id - 27)).
public enum BM_eIngameScoreEf
{
	NEW_CURRENT_SCORE						= 0,
	NEW_CURRENT_SCORE_BIG					= 1,
	NEW_CURRENT_SCORE_BIG_DECREASE			= 2,
	NEW_MISSION_GAGE						= 3,
	IN_GAME_END_PLUS_MINUS_MISSION_SCORE	= 4,
	BOMB									= 5,
	BUBBLE									= 6,
	CANDY									= 7,
	SKILLEFFECT								= 8,
	BLAWLINGLAVA							= 9,
	HEAVY_BOMB								= 10,
	NEW_SKILL_OBJECT						= 11,
}

// BM_SetShowtime(iType): 6 is the boss-fight start BM_Process_Boss plays.
public enum BM_eShowtimeActionKind
{
	OPEN_ALL_EFFECT_NEXT_ACTION	= 6,
}

// BM_SetShowtime(int) is passed BM_MIENUM.BOSSCALLSEX.WIN without a cast: int constants.
public static class BM_MIENUM
{
	public static class BOSSCALLSEX
	{
		public const int WIN = 19;		// Process_ShowTime case 19: PVP win / lose popup
	}
}

// BM_CoStartInGameEf(iKind) of BM_cUI_Ingame: m_agoIngameEffect index.
public enum BM_eRESIG
{
	eGAMESTARTFLY	= 70,	// the hit at a mission slot (BM_CoFlyUIObject plays 70 there)
	eWNDSTART		= 111,	// the screen-center effect at (372, -620) the PVP start plays (Eff_111_Blind, loaded in PVP)
}

// BM_CoStartInGameEf(iKind) of BM_cGameController.RemoveBlock.cs: m_agoIngameEffect index, from the effects
// BM_LoadIngameEFMapData / BM_GameController_LoadData load for the same tiles.
public static class InGameEf
{
	public const int JELLY_BOMB							= 4;	// Eff_004_Bomb3x3 (always loaded)
	public const int BROKEN_MILK_BLACK					= 2;	// Eff_002_Mirror_Crack (mirror tiles K..P)
	public const int BROKEN_MILK_RED					= 3;	// Eff_003_Mirror_Break
	public const int OVEN_BLOCK_4_TO_2_HOLE_CRUSHED		= 108;	// Eff_108_ice_Particle_01 (i6B_123 11..16)
	public const int OVEN_BLOCK_2_TO_1_HOLE_CRUSHED		= 109;	// Eff_109_ice_Particle_02
	public const int COLOR_CHOCO_BLOCK					= 64;	// Eff_064_TieRelease (i6B_123 == 6)
	public const int CHOCO_BLOCK_5_TO_4_HOLE_CRUSHED	= 65;	// Eff_065..068_BlockBreak_Step_01..04 (i6B_123 1..5)
	public const int CHOCO_BLOCK_4_TO_3_HOLE_CRUSHED	= 66;
	public const int CHOCO_BLOCK_3_TO_2_HOLE_CRUSHED	= 67;
	public const int CHOCO_BLOCK_2_TO_1_HOLE_CRUSHED	= 68;
	public const int CARAMEL_BUBBLE_AROUND_CRUSH		= 69;	// Eff_069_FindDuck_Spark (duck saved)
	public const int CARAMEL_BUBBLE_CRUSHED				= 114;	// Eff_114_BlockBreak (always loaded; nothing is loaded for i4B_123 == 22)
	public const int COCOA_POWDER_HOLE_CRUSHED			= 114;	// Eff_114_BlockBreak (always loaded; nothing is loaded for i4B_123 8..10)
	public const int COCOA_POWDER_HOLE_SCORE_2500		= 70;	// Eff_070_FindDuck_ScoreHit
}

//-------------------------------------------
// 캐릭터
//-------------------------------------------

public enum BM_eCharacterType
{
	eMYCHARACTERINGAME		= 0,
	eBOSSINGAME				= 1,
	eMYCHARACTERWORLDMAP	= 2,
	eBOSSWORLDMAP			= 3,
	eSETLOBBYSHELF			= 4,
	eSETUI					= 5,
}

public enum BM_eCharAnimState
{
	eIDLE			= 0,
	eWALK			= 1,
	eSKILL			= 2,
	eTOUCH			= 3,
	eHIT			= 4,
	eDIE			= 5,
	eAPPEAR			= 6,
	eAFTERDIE		= 7,
}

//-------------------------------------------
// UI
//-------------------------------------------

public enum BM_eWindowMode
{
	eNOTOPENED		= 0,
	eSETTING		= 1,
	eSHOP			= 2,
	ePVP_RESULT		= 3,
}

public enum BM_eMsgboxType
{
	eMSG_NONE			= 0,
	eMSG_OK				= 1,
	eMSG_ONLYOK			= 2,
	eMSG_OKNO			= 3,
	eMSG_YESNO			= 4,
	eMSG_ACCEPTREFUSE	= 5,
	eMSG_CANCEL			= 6,
	eMSG_SERVERCLOSE	= 7,
}

// Column of data/Language: 1 + eLanguage (INDEX, Kor, Eng, ...); 17 in the language atlas.
public enum BM_eLocalizeType
{
	/// <summary>
	/// Worked: Kor reads column 1, Eng column 2.
	/// </summary>
	Kor				= 0,
	Eng				= 1,
}

// BM_cItemBuyBox.ITEM_SPRITE_NAMES index.
public enum BM_eItemCode
{
	eHORIZONTAL_AND_VERTICAL	= 0,
	eHORIZONTAL_OR_VERTICAL		= 1,
}

public enum BM_eFontSort
{
	eCENTER			= 0,
	eLEFT			= 1,
	eRIGHT			= 2,
}

public enum BM_eNumberStyle
{
	eUSENONE		= 0,
	eUSECOMMA		= 1,
	eUSESPACE		= 2,
}

// BM_cAppController.BM_CreateUIParticle(iKind)
public enum BM_eEFFECT
{
	eSTAR3					= 0,
	eSTARSPARK				= 1,
	eSTARFIREWORK			= 2,
	eSTAR_REWARD			= 3,
	eSTAR_CHECKPOINT		= 4,
	eSTAR_CHECKPOINT_BOOM	= 5,
}

// GetLangString index (data/Language INDEX). The first commit reads indexes up to 92 as literals
// (5 No, 6 Yes, 7 OK ...): these follow them so that no index names two texts.
public enum BM_eLangIndex
{
	/// <summary>
	/// Starts at 93, right after the last literal index 92.
	/// </summary>
	eLANGNORMAL_SCORE			= 93,
	eLANGP_STAGE				= 94,
	eLANGN_MT_SCORE				= 95,
	eLANGN_MT_GET_COOKIE		= 96,
	eLANGN_MT_DESTROY_COOKIE	= 97,
	eLANGN_MT_BOMB				= 98,
	eLANGN_MT_ROWCHECK			= 99,
	eLANGRATINGMSG				= 100,
	eLANGCNT_GAME				= 101,
	eLANGSTOP_GAME				= 102,
}

public enum eStringAll
{
	/// <summary>
	/// Reuses the literal index 7 (OK) instead of adding a row.
	/// </summary>
	COMMON_CONFIRM_OK		= 7,	// BM_cMessageBox's OK button
	/// <summary>
	/// Continues after eLANGSTOP_GAME (102): both enums share one index space, so a new text takes
	/// the next free number in either.
	/// </summary>
	DAY_REWARD_TITLE		= 103,

	PVP_DRAG_PRIZE			= 104,
	PVP_DRAG_WIN			= 105,
	PVP_DRAG_LOSE			= 106,
	PVP_DRAG_FEE			= 107,
	PVP_DRAG_BATTLE			= 108,
	PVP_DRAG_FRIEND			= 109,
	PVP_DRAG_RANK			= 110,

	SETTING_HELPSCREEN1		= 111,
	SETTING_HELPSCREEN2		= 112,
	SETTING_HELPSCREEN3		= 113,
	SETTING_HELPSCREEN4		= 114,
	SETTING_HELPSCREEN5		= 115,
	SETTING_HELPSCREEN6		= 116,
	SETTING_HELPSCREEN7		= 117,
	SETTING_HELPSCREEN8		= 118,
	SETTING_HELPSCREEN9		= 119,
	SETTING_HELPSCREEN10	= 120,
	SETTING_HELPSCREEN11	= 121,
	SETTING_HELPSCREEN12	= 122,
	SETTING_HELPSCREEN13	= 123,
	SETTING_HELPSCREEN14	= 124,
	SETTING_HELPSCREEN15	= 125,
	SETTING_HELPSCREEN16	= 126,
	SETTING_HELPSCREEN17	= 127,
	SETTING_HELPSCREEN18	= 128,
	SETTING_HELPSCREEN19	= 129,
	/// <summary>
	/// The help screens fill 111..132, twenty-two pages.
	/// </summary>
	SETTING_HELPSCREEN20	= 130,
	SETTING_HELPSCREEN21	= 131,
	SETTING_HELPSCREEN22	= 132,
}

//-------------------------------------------
// 사운드 (BM_cAppController.BM_PlaySoundEf index)
//-------------------------------------------

public enum BM_eSFXkind
{
	/// <summary>
	/// 66 sits outside the 0.. run of the other sounds.
	/// </summary>
	eBUTTON						= 66,	// the click every button plays
	eBUTTON_TOGGLE				= 0,
	eREADY						= 1,
	eCOUNTDOWN					= 2,
	eSURPRISE_COOKIE			= 3,
	eSKILL_ADD					= 4,
	eSTAR						= 5,
	eSHOWCONTOP					= 6,
	eSMALLFLY					= 7,
	eUI_SCORE_ADD_MAX_TIMING	= 8,
	eWIN						= 9,
	eCLEAR						= 10,
	eHEART						= 11,
	eOUT_HEART					= 12,
	eLOSE						= 13,
	eFAIL						= 14,
}

public enum BM_eIngameSoundEf
{
	MATCH4_BOMB_SWAP		= 0,
	MATCH4_BOMB_COMPLETE	= 1,
	LOVE_LINE_MATCH			= 2,
	DIAMOND_MATCH			= 3,
	MISSION_FINISH_MINI_UP	= 4,
	SKILL_AD3				= 5,
}

public enum ESFX
{
	Elf_solved					= 0,
	Volcano_square_bomb_attack	= 1,
	/// <summary>
	/// 2 is left unused.
	/// </summary>
	Item_get					= 3,	// the sound a mission object's flight starts with (BM_CheckMixDuck, BM_CheckKey)
}
