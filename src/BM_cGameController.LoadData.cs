/*
 * Fills the game controller's sprite, prefab and effect fields from Unity Resources in two phases
 * chosen by iKind. A call with iKind 0 loads the cookie, block and text sprite sets, two template
 * prefabs and an animation clip, then allocates a fresh in-game effect slot array and fills slots
 * 63 and 116. Any other iKind reuses that array and fills it further: common slots first, then
 * slots that depend on m_iMissionKind and on the resource indexes of the bosses listed for the
 * current stage. It then builds a new character effect array the same way. Most slots are loaded
 * only while still null, so overlapping cases and repeat calls keep the first prefab; the non-zero
 * phase ends by building the milk effect grid when enabled and creating two pools.
 */
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Within this method only the iKind 0 branch allocates m_agoIngameEffect, so unless it is
	/// allocated elsewhere, a non-zero call made first indexes a null array and throws
	/// NullReferenceException. Every value other than 0, negatives included, takes the second
	/// branch.
	/// </summary>
	void BM_GameController_LoadData(int iKind)
	{
		if ( iKind == 0 )
		{
			// LoadAll returns every Sprite asset found at the path, so a sliced sheet yields one
			// element per slice; a path with no matching assets gives an empty array rather than
			// null.
			m_asprCookies = Resources.LoadAll<Sprite>("texture/Cookie/CookieAtlas");
			// Resources.Load returns null when no GameObject exists at the path, so a wrong path
			// leaves m_goCookies null without raising an exception.
			m_goCookies = Resources.Load<GameObject>("texture/CookieSprite/C001") as GameObject;
			
			m_asprBlocks = Resources.LoadAll<Sprite>("texture/Blocks/BlocksObject");
			m_goBlocks = Resources.Load<GameObject>("texture/Block/A_0000") as GameObject;

			m_asprTextImage = Resources.LoadAll<Sprite>("texture/text");

			// This is an untyped load with a direct cast, so an asset at this path that is not an
			// AnimationClip throws InvalidCastException instead of yielding null like the typed
			// loads above.
			m_animClipTempBlock = (AnimationClip)Resources.Load("AnimationClip/Cha_select_arrow");

			// A new array replaces any earlier one, dropping every in-game prefab loaded by
			// previous calls. MAX_EFF_INGAME_CNT must exceed 116, the highest in-game slot index
			// used in this method.
			m_agoIngameEffect = new GameObject[MAX_EFF_INGAME_CNT];
			// Only slots 63 and 116 are filled in this phase; every other in-game slot stays null
			// until a non-zero call.
			if(m_agoIngameEffect[63] == null)
			{
				m_agoIngameEffect[63] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_063_Psyche_On");
			}
			if(m_agoIngameEffect[116] == null)
			{
				m_agoIngameEffect[116] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_116_WaterDropGate");
			}
		}
		else
		{
			// iBossIndex is declared outside both boss loops and is never reset between them or
			// between rush entries. The > -1 tests below therefore skip a rush entry only when the
			// stage table itself stores a negative boss index.
			int iBossIndex = -1;
			// This branch does not reallocate m_agoIngameEffect, so slots filled by an earlier
			// call survive and each null check skips them; a call with iKind 0 in between clears
			// them all again.
			if(m_agoIngameEffect[0] == null)
			{
				// The slots from here to the map-data call load for every mission kind. A prefab
				// missing from Resources leaves its slot null, so the next call tries that load
				// again.
				m_agoIngameEffect[0] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_000_Bullet_Width_Right");
			}
			if(m_agoIngameEffect[1] == null)
			{
				m_agoIngameEffect[1] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_001_Bullet_Width_Left");
			}
			if(m_agoIngameEffect[4] == null)
			{
				m_agoIngameEffect[4] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_004_Bomb3x3");
			}
			if(m_agoIngameEffect[6] == null)
			{
				m_agoIngameEffect[6] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_006_Bomb9x9");
			}
			if(m_agoIngameEffect[7] == null)
			{
				m_agoIngameEffect[7] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_007_ComboMake");
			}
			if(m_agoIngameEffect[10] == null)
			{
				m_agoIngameEffect[10] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_010_SpecialCookie_Make_Light");
			}
			if(m_agoIngameEffect[11] == null)
			{
				m_agoIngameEffect[11] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_011_Lighning_Bar");
			}
			if(m_agoIngameEffect[12] == null)
			{
				m_agoIngameEffect[12] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_012_Lighning_Body");
			}
			if(m_agoIngameEffect[13] == null)
			{
				m_agoIngameEffect[13] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_013_Lighning_Hit");
			}
			if(m_agoIngameEffect[14] == null)
			{
				m_agoIngameEffect[14] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_014_ReayToBomb_Light");
			}
			if(m_agoIngameEffect[15] == null)
			{
				m_agoIngameEffect[15] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_015_Hint");
			}
			if(m_agoIngameEffect[17] == null)
			{
				m_agoIngameEffect[17] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_017_Bomb7x7");
			}
			if(m_agoIngameEffect[18] == null)
			{
				m_agoIngameEffect[18] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_018_CookieGet");
			}
			if(m_agoIngameEffect[21] == null)
			{
				m_agoIngameEffect[21] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_021_ColorChange_Bullet_Blue");
			}
			if(m_agoIngameEffect[22] == null)
			{
				m_agoIngameEffect[22] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_022_ColorChange_Hit_Blue");
			}
			if(m_agoIngameEffect[23] == null)
			{
				m_agoIngameEffect[23] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_023_ColorChange_Bullet_Green");
			}
			if(m_agoIngameEffect[24] == null)
			{
				m_agoIngameEffect[24] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_024_ColorChange_Hit_Green");
			}
			if(m_agoIngameEffect[25] == null)
			{
				m_agoIngameEffect[25] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_025_ColorChange_Bullet_Pink");
			}
			if(m_agoIngameEffect[26] == null)
			{
				m_agoIngameEffect[26] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_026_ColorChange_Hit_Pink");
			}
			if(m_agoIngameEffect[27] == null)
			{
				m_agoIngameEffect[27] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_027_ColorChange_Bullet_Purple");
			}
			if(m_agoIngameEffect[28] == null)
			{
				m_agoIngameEffect[28] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_028_ColorChange_Hit_Purple");
			}
			if(m_agoIngameEffect[29] == null)
			{
				m_agoIngameEffect[29] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_029_ColorChange_Bullet_Red");
			}
			if(m_agoIngameEffect[30] == null)
			{
				m_agoIngameEffect[30] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_030_ColorChange_Hit_Red");
			}
			if(m_agoIngameEffect[31] == null)
			{
				m_agoIngameEffect[31] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_031_ColorChange_Bullet_Yellow");
			}
			if(m_agoIngameEffect[32] == null)
			{
				m_agoIngameEffect[32] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_032_ColorChange_Hit_Yellow");
			}
			if(m_agoIngameEffect[33] == null)
			{
				m_agoIngameEffect[33] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_033_ColorChange_Bullet_Orange");
			}
			if(m_agoIngameEffect[34] == null)
			{
				m_agoIngameEffect[34] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_034_ColorChange_Hit_Orange");
			}
			if(m_agoIngameEffect[35] == null)
			{
				m_agoIngameEffect[35] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_035_Crumbs_Red");
			}
			if(m_agoIngameEffect[36] == null)
			{
				m_agoIngameEffect[36] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_036_Crumbs_Orange");
			}
			if(m_agoIngameEffect[37] == null)
			{
				m_agoIngameEffect[37] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_037_Crumbs_Yellow");
			}
			if(m_agoIngameEffect[38] == null)
			{
				m_agoIngameEffect[38] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_038_Crumbs_Green");
			}
			if(m_agoIngameEffect[39] == null)
			{
				m_agoIngameEffect[39] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_039_Crumbs_Blue");
			}
			if(m_agoIngameEffect[40] == null)
			{
				m_agoIngameEffect[40] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_040_Crumbs_Purple");
			}
			if(m_agoIngameEffect[41] == null)
			{
				m_agoIngameEffect[41] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_041_Crumbs_Pink");
			}
			if(m_agoIngameEffect[70] == null)
			{
				m_agoIngameEffect[70] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_070_FindDuck_ScoreHit");
			}
			if(m_agoIngameEffect[88] == null)
			{
				m_agoIngameEffect[88] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_088_ItemFork_Bomb");
			}
			if(m_agoIngameEffect[89] == null)
			{
				m_agoIngameEffect[89] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_089_ItemBell_Note");
			}
			if(m_agoIngameEffect[90] == null)
			{
				m_agoIngameEffect[90] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_090_ItemBell_Bullet");
			}
			if(m_agoIngameEffect[91] == null)
			{
				m_agoIngameEffect[91] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_091_ItemFork_Ani");
			}
			if(m_agoIngameEffect[92] == null)
			{
				m_agoIngameEffect[92] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_092_ItemBell_Ani");
			}
			if(m_agoIngameEffect[93] == null)
			{
				m_agoIngameEffect[93] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_093_ItemActivate");
			}
			if(m_agoIngameEffect[95] == null)
			{
				m_agoIngameEffect[95] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_095_XBullet_Right_Up");
			}
			if(m_agoIngameEffect[96] == null)
			{
				m_agoIngameEffect[96] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_096_XBullet_Right_Down");
			}
			if(m_agoIngameEffect[97] == null)
			{
				m_agoIngameEffect[97] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_097_XBullet_Left_Down");
			}
			if(m_agoIngameEffect[98] == null)
			{
				m_agoIngameEffect[98] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_098_XBullet_Left_Up");
			}
			if(m_agoIngameEffect[99] == null)
			{
				m_agoIngameEffect[99] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_099_Bullet_Height_Up");
			}
			if(m_agoIngameEffect[100] == null)
			{
				m_agoIngameEffect[100] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_100_Bullet_Height_Down");
			}
			if(m_agoIngameEffect[101] == null)
			{
				m_agoIngameEffect[101] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_101_Bullet_3x3_Right");
			}
			if(m_agoIngameEffect[102] == null)
			{
				m_agoIngameEffect[102] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_102_Bullet_3x3_Left");
			}
			if(m_agoIngameEffect[103] == null)
			{
				m_agoIngameEffect[103] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_103_Bullet_3x3_Up");
			}
			if(m_agoIngameEffect[104] == null)
			{
				m_agoIngameEffect[104] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_104_Bullet_3x3_Down");
			}
			if(m_agoIngameEffect[114] == null)
			{
				m_agoIngameEffect[114] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_114_BlockBreak");
			}
			if(m_agoIngameEffect[115] == null)
			{
				m_agoIngameEffect[115] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_115_Crumbs");
			}

			// Runs after the fixed common slots and before the mission-specific ones, so any slot
			// it fills is skipped by the null checks that follow.
			BM_LoadIngameEFMapData();

			// Stage custom effect Load
			switch(m_iMissionKind)
			{
			// Mission kinds 1 and 3 load nothing extra, and any m_iMissionKind value without a
			// case passes through the switch with no loads at all.
			case 0: // BossMode
				{
					// Boss mode always gets slots 110 and 111, plus further slots chosen per boss
					// below.
					if(m_agoIngameEffect[111] == null)
					{
						m_agoIngameEffect[111] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_111_Blind");
					}
					
					if(m_agoIngameEffect[110] == null)
					{
						m_agoIngameEffect[110] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_110_StageChange");
					}
					
					// The boss stage table is scanned for the entry whose iStageNum equals
					// m_iIngameStageNum plus one; for example, m_iIngameStageNum 4 matches the
					// entry with iStageNum 5. The break after the rush loop stops at the first
					// match, so later entries with the same stage number are ignored.
					BM_sBossStage bStage;
					for(int a=0; a<(int)BM_eMax.BOSS_STAGE; a++)
					{
						bStage = MonoSingleton<BM_cAppController>.Instance.sBossStage[a];
						if(bStage.iStageNum == (m_iIngameStageNum + 1))
						{
							// iRushNum sets how many of the three boss index fields are read, in
							// order: 0 reads none, 2 reads iBossIndex1 and iBossIndex2. For a
							// value above 3, the extra passes keep iBossIndex3 from the third pass
							// and handle that boss again, which the null checks make harmless.
							for(int i=0; i<bStage.iRushNum; i++)
							{
								switch(i)
								{
								case 0:
									iBossIndex = bStage.iBossIndex1;
									break;
								case 1:
									iBossIndex = bStage.iBossIndex2;
									break;
								case 2:
									iBossIndex = bStage.iBossIndex3;
									break;
								}

								if(iBossIndex > -1)
								{
									// The boss's iResIndex in sBossStatus picks the extra board
									// effects. When several bosses share a stage their sets add
									// up, and a slot they share is loaded once thanks to the null
									// checks. Unlisted resource indexes load nothing, and
									// iBossIndex must lie inside the sBossStatus array.
									switch(MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossIndex].iResIndex)
									{
									case 16:
										{
											if(m_agoIngameEffect[65] == null)
											{
												m_agoIngameEffect[65] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_065_BlockBreak_Step_01");
											}
											if(m_agoIngameEffect[66] == null)
											{
												m_agoIngameEffect[66] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_066_BlockBreak_Step_02");
											}
											if(m_agoIngameEffect[67] == null)
											{
												m_agoIngameEffect[67] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_067_BlockBreak_Step_03");
											}
											if(m_agoIngameEffect[68] == null)
											{
												m_agoIngameEffect[68] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_068_BlockBreak_Step_04");
											}
										}
										break;
									case 3:
										{
											if(m_agoIngameEffect[52] == null)
											{
												m_agoIngameEffect[52] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_052_BlockBreak_01");
											}
											if(m_agoIngameEffect[53] == null)
											{
												m_agoIngameEffect[53] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_053_BlockBreak_02");
											}
											if(m_agoIngameEffect[54] == null)
											{
												m_agoIngameEffect[54] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_054_BlockBreak_03");
											}
											if(m_agoIngameEffect[55] == null)
											{
												m_agoIngameEffect[55] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_055_BlockBreak_04");
											}
										}
										break;
									case 6:
										{
											// Slot 5 is also loaded for mission kind 4. The two
											// paths never run in the same call, because both sit
											// under one switch on m_iMissionKind.
											if(m_agoIngameEffect[5] == null)
											{
												m_agoIngameEffect[5] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_005_CheeseBreak");
											}
										}
										break;
									case 18:
										{
											if(m_agoIngameEffect[64] == null)
											{
												m_agoIngameEffect[64] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_064_TieRelease");
											}
										}
										break;
									case 20:
										{
											if(m_agoIngameEffect[2] == null)
											{
												m_agoIngameEffect[2] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_002_Mirror_Crack");
											}
											if(m_agoIngameEffect[3] == null)
											{
												m_agoIngameEffect[3] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_003_Mirror_Break");
											}
											if(m_agoIngameEffect[19] == null)
											{
												m_agoIngameEffect[19] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_019_Mirror_Hole");
											}
											if(m_agoIngameEffect[94] == null)
											{
												m_agoIngameEffect[94] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_094_Mirrorzone");
											}
										}
											break;
									case 26:
										{
											if(m_agoIngameEffect[108] == null)
											{
												m_agoIngameEffect[108] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_108_ice_Particle_01");
											}
											if(m_agoIngameEffect[109] == null)
											{
												m_agoIngameEffect[109] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_109_ice_Particle_02");
											}
										}
										break;
									}
								}
							}
							break;
						}
					}
					break;
				}
			case 1: // Cookie Mode
				break;
			case 2: // Find The Duck Mode
				{
					// Slot 69 is loaded only for mission kind 2, while slot 70, used alongside it,
					// is already in the common set above.
					if(m_agoIngameEffect[69] == null)
					{
						m_agoIngameEffect[69] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_069_FindDuck_Spark");
					}
				}
				break;
			case 3: // Score Attack Mode
				break;
			case 4: // Cheese Mode
				{
					if(m_agoIngameEffect[5] == null)
					{
						m_agoIngameEffect[5] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_005_CheeseBreak");
					}
				}
				break;
			case 5: // Honey Mode
				{
					if(m_agoIngameEffect[113] == null)
					{
						m_agoIngameEffect[113] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_113_sun");
					}
				}
				break;
			case 6: // Bird Mode
				{
					if(m_agoIngameEffect[74] == null)
					{
						m_agoIngameEffect[74] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_074_birdcage");
					}	
					if(m_agoIngameEffect[75] == null)
					{
						m_agoIngameEffect[75] = (GameObject)Resources.Load("Eff_Prepebs/Ingame/Eff_075_birdcage_broken");
					}	
				}
				break;
			}
			
			// Reallocating here on every non-zero call drops character prefabs from earlier calls.
			// The null checks below therefore skip only slots filled after this line, which in
			// this method can happen only inside BM_LoadCharEFMapData. MAX_EFF_CHAR_CNT must
			// exceed 84, the highest character slot index used here.
			m_agoCharEffect = new GameObject[MAX_EFF_CHAR_CNT];

			BM_LoadCharEFMapData();

			// These six character slots load for every mission kind; the boss-only ones follow.
			if(m_agoCharEffect[37] == null)
			{
				m_agoCharEffect[37] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_037_Char_Charge"); // 캐릭터 스킬 충전 중 (전체)
			}
			if(m_agoCharEffect[39] == null)
			{
				m_agoCharEffect[39] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_039_Char_Skill_focus_line"); // 캐릭터 스킬 충전 중
			}	
			if(m_agoCharEffect[40] == null)
			{
				m_agoCharEffect[40] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_040_Char_Charge_Spark"); // 캐릭터 스킬 충전 중
			}	
			if(m_agoCharEffect[43] == null)
			{
				m_agoCharEffect[43] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_043_Char_ChargeFull");
			}
			if(m_agoCharEffect[44] == null)
			{
				m_agoCharEffect[44] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_044_Char_GageHit");
			}
			if(m_agoCharEffect[49] == null)
			{
				m_agoCharEffect[49] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_049_SkillGageFull"); // 캐릭터 스킬 게이지 다차오름
			}

			// Stage custom effect Load
			if(m_iMissionKind == 0) // BossMode
			{
				// Boss-specific character effects load only for mission kind 0, matching the boss
				// branch of the in-game switch above.
				if(m_agoCharEffect[36] == null)
				{
					m_agoCharEffect[36] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_036_Boss_Landing"); // Boss 등장
				}
				if(m_agoCharEffect[41] == null)
				{
					m_agoCharEffect[41] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_041_Boss_Fever_focus_line"); // 게이지 풀 타임
				}
				if(m_agoCharEffect[42] == null)
				{
					m_agoCharEffect[42] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_042_Boss_Skill_focus_line"); // 스킬 발동 타임
				}
				if(m_agoCharEffect[45] == null)
				{
					m_agoCharEffect[45] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_045_Boss_Hit"); // 보스가 데미지 입음
				}
				if(m_agoCharEffect[46] == null)
				{
					m_agoCharEffect[46] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_046_Bomb_Spark"); // 보스가 데미지 입음
				}		
				if(m_agoCharEffect[47] == null)
				{
					m_agoCharEffect[47] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_047_Boss_Hit_Explore"); // 보스가 데미지 입음
				}
				if(m_agoCharEffect[55] == null)
				{
					m_agoCharEffect[55] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_055_Boss_Charge");
				}

				BM_sBossStage bStage;
				// Same lookup as the in-game boss loop: the first table entry whose iStageNum is
				// m_iIngameStageNum plus one, then up to iRushNum bosses. iBossIndex still holds
				// its last value from that earlier loop, but each of the first three rush entries
				// overwrites it before use.
				for(int f=0; f<(int)BM_eMax.BOSS_STAGE; f++)
				{
				 	bStage = MonoSingleton<BM_cAppController>.Instance.sBossStage[f];
						
					if(bStage.iStageNum == (m_iIngameStageNum + 1))
					{
						for(int i=0; i<bStage.iRushNum; i++)
						{
							switch(i)
							{
							case 0:
								iBossIndex = bStage.iBossIndex1;
								break;
							case 1:
								iBossIndex = bStage.iBossIndex2;
								break;
							case 2:
								iBossIndex = bStage.iBossIndex3;
								break;
							}
							
							if(iBossIndex > -1)
							{
								// Resource indexes 8 and 22 have empty cases and so load nothing,
								// just like unlisted indexes. The case set differs from the
								// in-game switch above, so a boss can add character effects
								// without board effects, or the reverse.
								switch(MonoSingleton<BM_cAppController>.Instance.sBossStatus[iBossIndex].iResIndex)
								{
								case 0:
									{
										if(m_agoCharEffect[48] == null)
										{
											m_agoCharEffect[48] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_048_C000_Boss_Smoke");
										}
										if(m_agoCharEffect[30] == null)
										{
											m_agoCharEffect[30] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_030_C000_1_BlackLightning_Bar");
										}
										if(m_agoCharEffect[31] == null)
										{
											m_agoCharEffect[31] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_031_C000_1_BlackLightning_Hit");
										}
										if(m_agoCharEffect[32] == null)
										{
											m_agoCharEffect[32] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_032_C000_1_BlackLightning_Body");
										}
										if(m_agoCharEffect[33] == null)
										{
											m_agoCharEffect[33] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_033_C000_1_BlackLightning_SpaceDell");
										}
										if(m_agoCharEffect[82] == null)
										{
											m_agoCharEffect[82] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_082_C000_Boss_defeat_Smog");
										}
									}
									break;
								case 3:
									{
										if(m_agoCharEffect[38] == null)
										{
											m_agoCharEffect[38] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_038_Char_Jump");
										}
										if(m_agoCharEffect[76] == null)
										{
											m_agoCharEffect[76] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_076_C003_1_Mint_RunUp");
										}
									}
									break;
								case 6:
									{
										if(m_agoCharEffect[74] == null)
										{
											m_agoCharEffect[74] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_074_C006_1_CheeseBatFly");
										}
									}
									break;
								case 8:
									{
										
									}
									break;
								case 9:
									{
										if(m_agoCharEffect[79] == null)
										{
											m_agoCharEffect[79] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_079_C009_1_HeartBullet");
										}
										if(m_agoCharEffect[80] == null)
										{
											m_agoCharEffect[80] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_080_C009_1_HeartHit");
										}
										if(m_agoCharEffect[81] == null)
										{
											m_agoCharEffect[81] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_081_C009_1_HeartOn");
										}
									}
									break;
								case 16:
									{
										if(m_agoCharEffect[24] == null)
										{
											m_agoCharEffect[24] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_024_C016_1_CookieMake_Bullet");
										}
										if(m_agoCharEffect[25] == null)
										{
											m_agoCharEffect[25] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_025_C016_1_CookieMake_Hit");
										}
										if(m_agoCharEffect[54] == null)
										{
											m_agoCharEffect[54] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_054_C016_1_Anger");
										}
									}
									break;
								case 18:
									{
									if(m_agoCharEffect[28] == null)
									{
										m_agoCharEffect[28] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_028_C010_1_Ribbon_Bullet");
									}
									if(m_agoCharEffect[29] == null)
									{
										m_agoCharEffect[29] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_029_C010_1_Ribbon_HitTie");
									}
									if(m_agoCharEffect[50] == null)
									{
										m_agoCharEffect[50] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_050_C018_1_Pigeon_red");
									}
									if(m_agoCharEffect[51] == null)
									{
										m_agoCharEffect[51] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_051_C018_1_ChangeChar");
									}
									if(m_agoCharEffect[53] == null)
									{
										m_agoCharEffect[53] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_053_C018_1_Bullet");
									}
									if(m_agoCharEffect[56] == null)
									{
										m_agoCharEffect[56] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_056_C018_1_Pigeon_red_skill");
									}
									}
									break;
								case 20:
									if(m_agoCharEffect[62] == null)
									{
										m_agoCharEffect[62] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_062_C020_2_Beam_Bar");
									}
									if(m_agoCharEffect[63] == null)
									{
										m_agoCharEffect[63] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_063_C020_2_Beam_Body");
									}
									break;
								case 22:
									{
										
									}
									break;
								case 24:
									{
										if(m_agoCharEffect[64] == null)
										{
											m_agoCharEffect[64] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_064_C024_1_Drop");
										}
										
										// m_texSkillChar24_1 is a plain field rather than an array
										// slot, so it is not cleared by the reallocation above,
										// and a sprite loaded on an earlier call is kept.
										if(m_texSkillChar24_1 == null)
										{
											// The untyped load is cast to Sprite, so the asset at
											// this path must load as a Sprite. If nothing is found
											// the field stays null, and a later call with the same
											// boss retries the load.
											m_texSkillChar24_1 = (Sprite)Resources.Load("texture/Character/SkillSprite/c024_1_0");
										}
									}
									break;
								case 26:
									{
										if(m_agoCharEffect[20] == null)
										{
											m_agoCharEffect[20] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_020_C026_1_Toto_IceBullet");
										}
										if(m_agoCharEffect[21] == null)
										{
											m_agoCharEffect[21] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_021_C026_1_Toto_IceHit");
										}
										if(m_agoCharEffect[83] == null)
										{
											m_agoCharEffect[83] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_083_C026_1_Coco_Frozen");
										}
										if(m_agoCharEffect[84] == null)
										{
											m_agoCharEffect[84] = (GameObject)Resources.Load("Eff_Prepebs/Char/Eff_084_C026_1_Coco_FrozenBreak");
										}
									}
									break;
								}
							}
						}
						break;
					}
				}
			}
			
			// The base object is needed when either milk or a puzzle map is in use. Unlike the
			// effect slots, it has no null check and is loaded again on every non-zero call.
			if( (m_bUsingMilk) || (m_bPuzzleMap) )
			{
				m_goBaseObj = (GameObject)Resources.Load( "texture/IngameBaseObj" );
			}

			if( m_bUsingMilk )
			{
				// The grid has 11 by 11 by 8 cells, so 968 effect clones are created at load time.
				// A later call with milk enabled builds a fresh grid, and this array then refers
				// only to the new clones.
				m_asMilkEf = new BM_cGameController._sSpreadMilkEf[11,11,8];

				for( int i=0; i<11; i++ )
					for( int j=0; j<11; j++ )
						for( int k=0; k<8; k++ )
						{
							// Slot 9 of m_agoIngameEffect is never loaded in this method, so it
							// must already hold a prefab before this loop runs. Unity's
							// Instantiate throws ArgumentException when the original is null.
							m_asMilkEf[i,j,k].goMilkEf = (GameObject)Instantiate(m_agoIngameEffect[9]);
							// m_v3SetValue is a shared scratch vector, reset to zero on each pass
							// so no earlier value carries into the position. The clone is still at
							// the scene root here, so this zero is a world position, and assigning
							// transform.parent afterwards keeps that world position rather than
							// the local offset.
							m_v3SetValue.Set(0.0f,0.0f,0.0f);
							m_asMilkEf[i,j,k].goMilkEf.transform.localPosition = m_v3SetValue;
							m_asMilkEf[i,j,k].goMilkEf.layer = (int)BM_eLayer.TILE;
							m_asMilkEf[i,j,k].goMilkEf.transform.parent = trEtc;
							// The prefab's root object must carry both a ParticleSystem and a
							// Renderer, because a missing component makes the chained call fail
							// with an exception. Every clone gets the same fixed sorting order.
							m_asMilkEf[i,j,k].goMilkEf.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -15097;
							// Clones start inactive, so nothing shows until other code enables a
							// cell.
							m_asMilkEf[i,j,k].goMilkEf.gameObject.SetActive(false);
							// The transform is cached per cell. The two new arrays start at their
							// defaults: four false flags and ten zero floats per cell.
							m_asMilkEf[i,j,k].trMilkEf = m_asMilkEf[i,j,k].goMilkEf.transform;
							m_asMilkEf[i,j,k].abChkSpreadMilkLine = new bool[4];
							m_asMilkEf[i,j,k].afSpreadEfDegree = new float[10];
						}
			}
			
			// Pools are created last and only in the non-zero phase, after every prefab slot and
			// the milk grid are in place; an iKind 0 call creates no pools.
			BlockBreakItem.CreatePool();
			
			EffectCrumbs.CreatePool();
		}
	}
}
