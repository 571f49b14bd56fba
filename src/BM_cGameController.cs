/*
 * Goes through the map's tile grid and some level-wide lists and flags, and loads into two prefab
 * caches only the effect prefabs the level can use, each by a Resources path. A slot is loaded
 * only while it is still null, so repeated tiles and repeated calls reuse the cached prefab. Slot
 * numbers in m_agoIngameEffect match the three-digit numbers in the prefab names. Both methods
 * read m_asTile, m_iMapSizeH and m_iMapSizeW, so the grid must be filled before either runs.
 */
using System;
using UnityEngine;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
	/// <summary>
	/// Goes through every tile row by row, where each tile field selects a group of slots to load.
	/// After the grid, it checks the mirror, mug, arrow and volcano lists and the milk and PVP
	/// flags, which select more groups.
	/// </summary>
	private void BM_LoadIngameEFMapData()
	{
		for (int iY = 0; iY < this.m_iMapSizeH; iY++)
		{
			for (int iX = 0; iX < this.m_iMapSizeW; iX++)
			{
				// The grid is indexed [row, column], so its first dimension runs to m_iMapSizeH
				// and its second to m_iMapSizeW.
				_sTileInfo sTileInfo = this.m_asTile[iY, iX];
				if (sTileInfo.iD0_1 > 0)
				{
					// The offset maps iD0_1 onto slots 42 to 46. For example, iD0_1 = 3 gives 42 +
					// 3 - 1 = 44, which is WaterIn_Right. A value above 5 matches no case and
					// loads nothing.
					switch (42 + sTileInfo.iD0_1 - 1)
					{
					case 42:
						// Resources.Load returns null when no asset exists at the path, so a
						// missing prefab leaves the slot null and a later call tries again.
						if (this.m_agoIngameEffect[42] == null)
						{
							this.m_agoIngameEffect[42] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_042_WaterIn_Top");
						}
						break;
					case 43:
						if (this.m_agoIngameEffect[43] == null)
						{
							this.m_agoIngameEffect[43] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_043_WaterIn_Bottom");
						}
						break;
					case 44:
						if (this.m_agoIngameEffect[44] == null)
						{
							this.m_agoIngameEffect[44] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_044_WaterIn_Right");
						}
						break;
					case 45:
						if (this.m_agoIngameEffect[45] == null)
						{
							this.m_agoIngameEffect[45] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_045_WaterIn_Left");
						}
						break;
					case 46:
						if (this.m_agoIngameEffect[46] == null)
						{
							this.m_agoIngameEffect[46] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_046_WaterIn_4Side");
						}
						break;
					}
				}
				if (sTileInfo.iD0_2 > 0)
				{
					// Same scheme from slot 47: iD0_2 = 1 gives 47 and 5 gives 51. The direction
					// order differs from the iD0_1 cases (Bottom before Top, Left before Right),
					// so keep each mapping tied to its own case list.
					switch (47 + sTileInfo.iD0_2 - 1)
					{
					case 47:
						if (this.m_agoIngameEffect[47] == null)
						{
							this.m_agoIngameEffect[47] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_047_WaterOut_Bottom");
						}
						break;
					case 48:
						if (this.m_agoIngameEffect[48] == null)
						{
							this.m_agoIngameEffect[48] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_048_WaterOut_Top");
						}
						break;
					case 49:
						if (this.m_agoIngameEffect[49] == null)
						{
							this.m_agoIngameEffect[49] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_049_WaterOut_Left");
						}
						break;
					case 50:
						if (this.m_agoIngameEffect[50] == null)
						{
							this.m_agoIngameEffect[50] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_050_WaterOut_Right");
						}
						break;
					case 51:
						if (this.m_agoIngameEffect[51] == null)
						{
							this.m_agoIngameEffect[51] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_051_WaterOut_4Side");
						}
						break;
					}
				}
				// Any value from 1 to 3 loads all four slots 52 to 55 together, so the value does
				// not pick which one is loaded. A value of 4 or more loads none of them.
				if (sTileInfo.i4B_123 > 0 && sTileInfo.i4B_123 <= 3)
				{
					if (this.m_agoIngameEffect[52] == null)
					{
						this.m_agoIngameEffect[52] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_052_BlockBreak_01");
					}
					if (this.m_agoIngameEffect[53] == null)
					{
						this.m_agoIngameEffect[53] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_053_BlockBreak_02");
					}
					if (this.m_agoIngameEffect[54] == null)
					{
						this.m_agoIngameEffect[54] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_054_BlockBreak_03");
					}
					if (this.m_agoIngameEffect[55] == null)
					{
						this.m_agoIngameEffect[55] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_055_BlockBreak_04");
					}
				}
				// The ranges select separate groups: 1 to 5 loads the step slots 65 to 68, 6 loads
				// slot 64, 7 loads slot 62, and 11 to 16 loads slots 108 and 109. The values 8 to
				// 10, and anything above 16, load nothing here.
				if (sTileInfo.i6B_123 > 0)
				{
					if (sTileInfo.i6B_123 >= 1 && sTileInfo.i6B_123 <= 5)
					{
						if (this.m_agoIngameEffect[65] == null)
						{
							this.m_agoIngameEffect[65] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_065_BlockBreak_Step_01");
						}
						if (this.m_agoIngameEffect[66] == null)
						{
							this.m_agoIngameEffect[66] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_066_BlockBreak_Step_02");
						}
						if (this.m_agoIngameEffect[67] == null)
						{
							this.m_agoIngameEffect[67] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_067_BlockBreak_Step_03");
						}
						if (this.m_agoIngameEffect[68] == null)
						{
							this.m_agoIngameEffect[68] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_068_BlockBreak_Step_04");
						}
					}
					else if (sTileInfo.i6B_123 == 6)
					{
						if (this.m_agoIngameEffect[64] == null)
						{
							this.m_agoIngameEffect[64] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_064_TieRelease");
						}
					}
					else if (sTileInfo.i6B_123 == 7)
					{
						if (this.m_agoIngameEffect[62] == null)
						{
							this.m_agoIngameEffect[62] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_062_StealBlock_Break");
						}
					}
					else if (sTileInfo.i6B_123 >= 11 && sTileInfo.i6B_123 <= 16)
					{
						if (this.m_agoIngameEffect[108] == null)
						{
							this.m_agoIngameEffect[108] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_108_ice_Particle_01");
						}
						if (this.m_agoIngameEffect[109] == null)
						{
							this.m_agoIngameEffect[109] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_109_ice_Particle_02");
						}
					}
				}
			}
		}
		// From here on, loading depends on lists and flags for the whole level rather than on
		// tiles, so each group is checked once per call. Any non-empty list loads every slot in
		// its group, however many entries it has.
		if (this.m_lMirrorInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[2] == null)
			{
				this.m_agoIngameEffect[2] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_002_Mirror_Crack");
			}
			if (this.m_agoIngameEffect[3] == null)
			{
				this.m_agoIngameEffect[3] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_003_Mirror_Break");
			}
			if (this.m_agoIngameEffect[19] == null)
			{
				this.m_agoIngameEffect[19] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_019_Mirror_Hole");
			}
			if (this.m_agoIngameEffect[94] == null)
			{
				this.m_agoIngameEffect[94] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_094_Mirrorzone");
			}
		}
		if (this.m_lMugInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[71] == null)
			{
				this.m_agoIngameEffect[71] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_071_Cup_Fill");
			}
			if (this.m_agoIngameEffect[86] == null)
			{
				this.m_agoIngameEffect[86] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_086_Cup_Active");
			}
		}
		if (this.m_lArrowInfo.Count > 0 && this.m_agoIngameEffect[87] == null)
		{
			this.m_agoIngameEffect[87] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_087_StealBreak_Start");
		}
		// Milk loads eight slots: the spread effect, six colour variants of the swell effect, and
		// the mission effect.
		if (this.m_bUsingMilk)
		{
			if (this.m_agoIngameEffect[9] == null)
			{
				this.m_agoIngameEffect[9] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_009_Milk_Spread");
			}
			if (this.m_agoIngameEffect[56] == null)
			{
				this.m_agoIngameEffect[56] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_056_Milk_Swell_Pink");
			}
			if (this.m_agoIngameEffect[57] == null)
			{
				this.m_agoIngameEffect[57] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_057_Milk_Swell_Yellow");
			}
			if (this.m_agoIngameEffect[58] == null)
			{
				this.m_agoIngameEffect[58] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_058_Milk_Swell_Choko");
			}
			if (this.m_agoIngameEffect[59] == null)
			{
				this.m_agoIngameEffect[59] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_059_Milk_Swell_Mellon");
			}
			if (this.m_agoIngameEffect[60] == null)
			{
				this.m_agoIngameEffect[60] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_060_Milk_Swell_Blue");
			}
			if (this.m_agoIngameEffect[61] == null)
			{
				this.m_agoIngameEffect[61] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_061_Milk_Swell_White");
			}
			if (this.m_agoIngameEffect[112] == null)
			{
				this.m_agoIngameEffect[112] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_112_Milk_Mission");
			}
		}
		if (this.m_lVolcaChocoInfo.Count > 0)
		{
			if (this.m_agoIngameEffect[72] == null)
			{
				this.m_agoIngameEffect[72] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_072_Volcano_broken");
			}
			if (this.m_agoIngameEffect[73] == null)
			{
				this.m_agoIngameEffect[73] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_073_Volcano_red");
			}
			if (this.m_agoIngameEffect[76] == null)
			{
				this.m_agoIngameEffect[76] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_076_Volcano");
			}
			if (this.m_agoIngameEffect[77] == null)
			{
				// Resources paths must match asset names exactly, including the space before the
				// digit in this name and the next one.
				this.m_agoIngameEffect[77] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_077_Volcano 1");
			}
			if (this.m_agoIngameEffect[78] == null)
			{
				this.m_agoIngameEffect[78] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_078_Volcano 2");
			}
		}
		// Slot 111 is loaded only when _PVPMode is set, whatever the map contains.
		if (this._PVPMode && this.m_agoIngameEffect[111] == null)
		{
			this.m_agoIngameEffect[111] = Resources.Load<GameObject>("Eff_Prepebs/Ingame/Eff_111_Blind");
		}
	}
	/// <summary>
	/// Makes a separate pass over the same grid for the character cache. It writes only
	/// m_agoCharEffect, so its order relative to BM_LoadIngameEFMapData does not change what either
	/// loads.
	/// </summary>
	private void BM_LoadCharEFMapData()
	{
		for (int iY = 0; iY < this.m_iMapSizeH; iY++)
		{
			for (int iX = 0; iX < this.m_iMapSizeW; iX++)
			{
				_sTileInfo sTileInfo = this.m_asTile[iY, iX];
				// The value 6 is the same i6B_123 value that loads in-game slot 64, so a tile of
				// that kind needs both caches. The > 0 test adds nothing once == 6 holds.
				if (sTileInfo.i6B_123 > 0 && sTileInfo.i6B_123 == 6 && this.m_agoCharEffect[29] == null)
				{
					this.m_agoCharEffect[29] = Resources.Load<GameObject>("Eff_Prepebs/Char/Eff_029_C010_1_Ribbon_HitTie");
				}
			}
		}
	}
}
