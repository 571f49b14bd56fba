/*
 * Declares the serializable record types the controller keeps for characters, the boss and board
 * pieces, and runs the boss skill as a coroutine. BM_CoStartBossCharSkill returns at once if
 * m_bBossDie is set. Otherwise it dims the background, derives the boss phase from its gauge,
 * resets hints and the 9x9 m_bCheckFlag grid, switches the boss animation to skill and sets
 * bUsingSkill. For deck 0 at boss grade 1 it then picks an open tile in the board window, finds
 * the direction with the longest unblocked run from it, and schedules two effects and two
 * BM_CoProcessCharSkill calls with staggered delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public partial class BM_cGameController : MonoSingleton<BM_cGameController>
{
    [System.Serializable]
    public struct _sCookieHint
    {
        public int iCookieHintSpecialType, iCookieHintX, iCookieHintY, iCookieHintMvX, iCookieHintMvY;
        public bool[,] abCookieHint;
    };

    [System.Serializable]
    public struct _sCharPosInfo
	{
		public Vector2 v2CharPosEye;
		public Vector2 v2CharPosCenter;
		public Vector2 v2CharPosSkill1;
		public Vector2 v2CharPosSkill2;
	};

    /// <summary>
    /// Runtime record for the boss. BM_CoStartBossCharSkill reads aiCharDeck, the gauge pair, the
    /// sCharStat tables and the two skill anchors from it, and writes iPhase and bUsingSkill back.
    /// </summary>
    [System.Serializable]
    public struct _sIngameBossChar
    {
        public BM_sBossStatus sCharStat;
        public int aiCharDeck;
        /// <summary>
        /// Its local position is the base for skill effect positions. Its first child holds the
        /// BM_cAnimCharacter whose state and skill image index the skill sets, and the UITexture
        /// flip on its AnimObject child decides facing.
        /// </summary>
        public GameObject goCharacter;
        public GameObject goSkillReady, goSkillReady2;
        public GameObject goSkillDieEf, goSkillDieEf2;
        public Vector3 v3CharMvPos;
        public Vector2 v2CharEye;
        public Vector2 v2CharCenter;
        /// <summary>
        /// Offsets from goCharacter's local position where skill effects start; the X part is
        /// negated when the boss texture is flipped.
        /// </summary>
        public Vector2 v2CharSkill1;
        public Vector2 v2CharSkill2;
        public float fCharShadowBaseY;
        /// <summary>
        /// The value 100 * iBossGage / iBossMaxGage is the health percentage compared with
        /// sCharStat.arriPageHealth to choose iPhase.
        /// </summary>
        public int iBossGage, iBossMaxGage;
        public bool bReadySkill, bUsingSkill;
        public bool bWalk;
        /// <summary>
        /// Indexes sCharStat.arriSNum when the skill sets its shot count; it keeps its old value if
        /// the health percentage exceeds no threshold.
        /// </summary>
        public int iPhase;
        public int iCrazyMode;
        public bool bUsingCrazyMode;
        public GameObject goSkillWait;
        public GameObject goCrazyEf;
        public Vector2 v2GaugebarPosition;

        public bool bBossCheckMilk;

        public int iCharProcessCnt;
    };

    [System.Serializable]
    public struct _sIngameChar
    {
        public BM_sCharacterStatus sCharStat;
        public int aiCharDeck;
        public GameObject goCharacter;
        public GameObject goSkillReady, goSkillReady2;
        public Vector3 v3CharMvPos;
        public Vector2 v2CharEye;
        public Vector2 v2CharCenter;
        public Vector2 v2CharSkill1;
        public Vector2 v2CharSkill2;
        public float fCharShadowBaseY;

        public int iGage;
        public int iMaxGage;
        public bool bReadySkill, bUsingSkill;
        public bool bChangeBody;
        public bool bAfterBossStartSkill;

        public GameObject goFullGage;

        public GameObject goDontMoveObj;
        public GameObject goDontMoveObj2;

        public int iState; // 0 : Idle / 1: Attack / 2: Run / 3: Hurt / 4: Skill / 5 : Win
        public int iCharProcessCnt;
        public int iCharTempValue;
        public int iDotMoveType; // 1: 쿠키 파괴 시 / 2: 스킬 시전
        public int iDontMove; // 1: True/ 2: False

        public Vector2 v2GaugebarPosition;
    };

    [System.Serializable]
	public struct _sVolcaChocoCheck
	{
		public int ix, iy;
		public int iVolcaChocoGroupN;
	};

	[System.Serializable]
	public struct _sSpawnRatio
	{
	  	public int[,] aiRatio;
	}

    [System.Serializable]
    public struct _sVolcaChocoInfo
    {
        public int ix, iy;
        public int iVolcaChocoSize;
        public int iVolcaChocoStep;
        public int iVolcaChocoSmokeCnt;
        public bool bColorAni;
        public GameObject goVolcaChocoSmokeObj;
        public GameObject goVolcaChoco2StepObj;
        public GameObject goVolcaChoco3StepObj;
        public GameObject[] agoVolcaChocoFireObj;
    };

	// 케이블
	[System.Serializable]
	public struct _sPos
	{
		/// <summary>
		/// Row (y) comes before column (x), the same order as the [y, x] tile indexing used by
		/// m_bCheckFlag and BM_IsBlockTile.
		/// </summary>
		public int iPosy;
		public int iPosx;
	}

    [System.Serializable]
    public struct _sStonePuzInfo
    {
        public int ix, iy;
        public int iStoneBlockNum;
        public int iStoneIdx;
        public int iStoneObjIdx;
        public bool bAutoMoving;
        public int iMovingY, iMovingX;
        public GameObject goStoneShowObj;
    };

    // 슬롯머신
    [System.Serializable]
    public struct _sSlotMachineInfo
    {
        public int ix, iy;
        public int iSlotMachineIndex;
        public int iSlotMachineType;
        public int iSlotMachineKind;
        public int iSlotMachineMaxImgCnt; // 그림 개수
        public int iSlotMachineAniCnt; // 결국 넘어갈 카운트, 정해진 ratio 확률 안에 넘어간 기준값들 모음
        public int iSlotMachineCurImgNum;
        public float[] afRatio;
        public int[] aiImgNum; // 그림 0, 그림 1, 그림 2, 그림 3, 그림 4, 그림 5, 그림 6 이런식으로 정해진 순서(UI보고)에다가 Ratio형태로 그림값 정의
        public bool bComplete;
        public bool bMakeCookie;
        public GameObject goSlotMachineObj;
        public GameObject goSlotMachineEfObj;
    };

    [System.Serializable]
    public struct _sMugInfo
    {
        public int ix, iy;
        public int iMilkIndex;
        public GameObject goMugObj;
        public GameObject goMugEfObj;
    };

    [System.Serializable]
    public struct _sSpreadMilk
    {
        public int ix, iy;
        public int iMilkIndex;
        public GameObject goMilkObj;
    }

    [System.Serializable]
    public struct _sSpreadMilkEf
    {
        public Transform trMilkEf;
        public bool[] abChkSpreadMilkLine; // 처음 4번은 4방향/ 이후 4번은 Simple 된방향/ 그 다음 4번은 대각선
        public float[] afSpreadEfDegree;
        public GameObject goMilkEf;
    }


    [System.Serializable]
    public struct _sPipeInfo
    {
        public int iPipeIndex;
        public int iPipeInTileX;
        public int iPipeInTileY;
        public int iPipeInDir;
        public int iPipeOutTileX;
        public int iPipeOutTileY;
        public int iPipeOutDir;
    }


    [System.Serializable]
    public struct _sMirrorData
    {
        public int iSely, iSelx, iTary, iTarx;
        public _sTileInfo sBaseInfo, sModiInfo;
    }

    [System.Serializable]
    public struct _sMirrorInfo
    {
        public bool bMirrorLive;
        public int iPosy, iPosx;
        public int iMirrorDir; // 1:TOP-LEFT 2:TOP-RIGHT 3:BOT-RIGHT 4:BOT-LEFT
        public int iMirrorAniType;
        public int iMirrorAniCnt;
        public int iMirrorProcCnt;
        public GameObject goMirrorActiveEf;
        public List<_sMirrorData> lMirrorData;
    }

    [System.Serializable]
    public struct _sArrowInfo
    {
        public int ix, iy;
        public int iTarx, iTary;
        public int iArrowDir;
        public int iArrowActiveCnt;
        public GameObject goArrowObjShow; // 화살표 보여주는 용
        public GameObject goArrowObj; // 화살표 실제 모습
        public Transform trsArrow;
        public bool bStart;
    }

    [System.Serializable]
    public struct _sDuckInfo
    {
        public int iDuckTileX, iDuckTileY;
        public int iDuckSize;
        public int iDuckImgN;
        public bool bSave, bSetting;
    }

    [System.Serializable]
    public struct _sPuzzleRootInfo
    {
        public GameObject goPuzzleRoot;
        public int iPuzzleRootIndex, iPuzzleRootOrder;
        public int iPuzzleRootTileX, iPuzzleRootTileY;
        public int iPuzzleRootAlphaDir; // 0 : NoAni , 1: Fade In , 2 : Fade Out
    };


    [System.Serializable]
    public struct _sPuzzlePassMilk
    {
        public GameObject goPuzPassMilk;
        public int iPuzPassMilkImgN;
    };
    [System.Serializable]
    public struct _sPuzzleRootManager
    {
        public _sPuzzlePassMilk[,] asPuzPassMilk; // 이동하면서 Line 만나면 활성화

        public bool bPRManagerShow;
        public bool bPRManagerComplete;
        public int	iPRManagerProcCnt; // 시간값 (완료애니 나오기전 Milk Spread 하면서 지나가는 시간)

        public bool[] abPRManagerReverseMilk;
        public int[] aiPRManagerMilkPassProcCnt;
        public int[] aiPRManagerMilkAniCnt;
        public int[] aiPRManagerMilkAniCurOrder;
        public int[] aiPRManagerPreOpenIndex;
        public int[] aiPRManagerOpenIndex;
        public int	iPRManagerInMilk;
    };

    [System.Serializable]
    public struct _sPuzzleInfo
    {
        public int iPuzzleIndex;
        public int iPuzzleTileX, iPuzzleTileY;
        public int iPuzzleOrder; // 해당 틀 Index 가 몇번째로 완료해야하는 틀인지.. 겹치는 경우에는 해당 틀Index 배열에 순서번호라고 생각하면 됨.
        public int iPuzzleImgDir;// left;
        public int iPuzzleMilkDir;// left;
        public int iPuzzleLayer;// 깔리는 Layer
    };

    [System.Serializable]
    public struct _sBlockInfo
    {
        public GameObject goBlock;
        public Transform[] atrLayer;
        public SpriteRenderer[] asprrdrLayer;
    }

    [System.Serializable]
    public struct _sShowtimeExplode
    {
        public int iShowtimeIndex;
        public int iSCookieType;
        public int iIdxX, iIdxY;
        public int iTarIdxX, iTarIdxY;
        public int iShowtimeExplodeCnt;
        public int iShowtimeExplodeProCnt;
        public bool bExplodeStart;
        public bool bExplodeEnd;
        public bool bRainbowEvent;
    }

    /// <summary>
    /// Runs once per boss skill. All its waiting is handed to the coroutines it starts and to
    /// Invoke, so it finishes in the frame it is started.
    /// </summary>
    public IEnumerator BM_CoStartBossCharSkill()
    {
        Debug.Log("BM_coStartBossCharSkill");

        // Delay before the second effect, its sound and the first BM_CoProcessCharSkill call; it
        // is also the first part of the last call's total delay.
        float fSkillTime = 1f;

        // A dead boss skips everything below, including the background dimming and the bUsingSkill
        // flag.
        if (m_bBossDie)
        {
            yield break;
        }

        // An unflipped texture gives +1 and any flip gives -1; the value multiplies the X skill
        // offsets so effects mirror with the boss.
        int iFlipDir;
        if (sIngameBossChar.goCharacter.transform.Find("AnimObject").GetComponent<UITexture>().flip == UIBasicSprite.Flip.Nothing)
        {
            iFlipDir = 1;
        }
        else
        {
            iFlipDir = -1;
        }

        // The fade from 0 to 0.8 alpha only starts when the black background is hidden, so an
        // already visible one is not faded again. BM_InvBossSkillBgBlack is invoked after
        // SKILL_EF_BG_BLACK_TIME in either case.
        if (!m_goBgBlack.activeInHierarchy)
        {
            m_goBgBlack.SetActive(true);
            m_goBgBlack.GetComponent<TweenAlpha>().duration = SKILL_EF_BG_BLACK_TIME;
            m_goBgBlack.GetComponent<TweenAlpha>().from = 0f;
            m_goBgBlack.GetComponent<TweenAlpha>().to = 0.8f;
            m_goBgBlack.GetComponent<TweenAlpha>().PlayForward();
        }
        Invoke("BM_InvBossSkillBgBlack", SKILL_EF_BG_BLACK_TIME);

        // The phase is one below the first of ten thresholds the health percentage exceeds,
        // floored at 0. Example: a gauge of 450 out of 1000 gives 45, and with thresholds 100, 70,
        // 40 the first hit is index 2, so iPhase becomes 1. A hit at index 0 would give -1, which
        // is raised to 0.
        float fHealthPercent = 100f * sIngameBossChar.iBossGage / sIngameBossChar.iBossMaxGage;
        for (int i = 0; i < 10; i++)
        {
            if (fHealthPercent > sIngameBossChar.sCharStat.arriPageHealth[i])
            {
                sIngameBossChar.iPhase = i - 1;
                if (sIngameBossChar.iPhase < 0)
                {
                    sIngameBossChar.iPhase = 0;
                }
                break;
            }
        }

        Init_CookieHint();
        sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().eCharAnimState = BM_eCharAnimState.eSKILL;
        sIngameBossChar.bUsingSkill = true;

        // The flag grid is cleared over indices 0 to 8 on both axes, without the m_iStartTile
        // offsets used for board tiles below.
        for (int y = 0; y < 9; y++)
        {
            for (int x = 0; x < 9; x++)
            {
                m_bCheckFlag[y, x] = false;
            }
        }

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(88, 0f, false);

        // Only deck 0 has a case, and inside it only boss grade 1 acts. Other bosses get the
        // shared setup above and no effects.
        switch (sIngameBossChar.aiCharDeck)
        {
            case 0:
                sIngameBossChar.goCharacter.transform.GetChild(0).GetComponent<BM_cAnimCharacter>().iSkill_ImgIndex = 0;

                if (sIngameBossChar.goCharacter.GetComponentInChildren<BM_cAnimCharacter_C000_1>()._BossGrade == 1)
                {
                    // Tiles are drawn from the 9 by 9 window whose corner is (m_iStartTile1,
                    // m_iStartTile2). Integer Random.Range excludes its upper bound, so +9 yields
                    // nine columns and nine rows.
                    int iTileX = Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                    int iTileY = Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                    m_iRunCnt = 0;
                    m_bRunCntCheck = true;

                    // Retries until a non-block tile is found. While BM_CheckWhileCnt returns
                    // true, the search walks the window in order: it steps X, wraps to the next
                    // row, and wraps back to the top row. Otherwise it draws a new random tile.
                    // m_iRunCnt and m_bRunCntCheck are reset just before this loop.
                    while (BM_IsBlockTile(iTileY, iTileX))
                    {
                        if (BM_CheckWhileCnt())
                        {
                            iTileX++;
                            if (iTileX >= m_iStartTile1 + 9)
                            {
                                iTileX = m_iStartTile1;
                                iTileY++;
                                if (iTileY >= m_iStartTile2 + 9)
                                {
                                    iTileY = m_iStartTile2;
                                }
                            }
                        }
                        else
                        {
                            iTileX = Random.Range(m_iStartTile1, m_iStartTile1 + 9);
                            iTileY = Random.Range(m_iStartTile2, m_iStartTile2 + 9);
                        }
                    }

                    // Starts at -1 so the first direction tried always becomes the best.
                    // Directions are 1 for Y+1, 2 for Y-1, 3 for X-1 and 4 for X+1.
                    int iMaxLineCnt = -1;
                    int iBestDir = 0;
                    int iNextDir = Random.Range(1, 5);
                    int iCheckX = 0;
                    int iCheckY = 0;

                    // All four directions are tried, starting at a random one and wrapping from 4
                    // to 1.
                    for (int iDirCnt = 0; iDirCnt < 4; iDirCnt++)
                    {
                        if (iNextDir > 4)
                        {
                            iNextDir = 1;
                        }
                        int iLineDir = iNextDir++;
                        int iLineCnt = 0;

                        // Step 0 is the chosen tile itself, so each count is at least 1 and at
                        // most 9. Counting stops at the window edge or at the first block tile.
                        // Example: a tile in the leftmost column with no blocks scores 1 for
                        // direction 3 and 9 for direction 4.
                        for (int iStep = 0; iStep < 9; iStep++)
                        {
                            switch (iLineDir)
                            {
                                case 1:
                                    iCheckX = iTileX;
                                    iCheckY = iTileY + iStep;
                                    break;
                                case 2:
                                    iCheckX = iTileX;
                                    iCheckY = iTileY - iStep;
                                    break;
                                case 3:
                                    iCheckX = iTileX - iStep;
                                    iCheckY = iTileY;
                                    break;
                                case 4:
                                    iCheckX = iTileX + iStep;
                                    iCheckY = iTileY;
                                    break;
                            }

                            if (iCheckX < m_iStartTile1 || iCheckX >= m_iStartTile1 + 9)
                            {
                                break;
                            }
                            if (iCheckY < m_iStartTile2 || iCheckY >= m_iStartTile2 + 9)
                            {
                                break;
                            }

                            if (!BM_IsBlockTile(iCheckY, iCheckX))
                            {
                                iLineCnt++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // The strict comparison keeps the earlier direction on ties, so the random
                        // starting direction also breaks ties.
                        if (iLineCnt > iMaxLineCnt)
                        {
                            iMaxLineCnt = iLineCnt;
                            iBestDir = iLineDir;
                        }
                    }

                    float fDelayTime = fSkillTime;
                    // The shot count is the last two decimal digits of the phase entry, and each
                    // shot adds 0.6 s to the wait. For example, 305 gives 5 shots and a wait of
                    // fRainBowStartWaitTime + 3.0.
                    int iShotCnt = sIngameBossChar.sCharStat.arriSNum[sIngameBossChar.iPhase] % 100;
                    float fWaitTime = fRainBowStartWaitTime + 0.6f * iShotCnt;

                    float fPosX = sIngameBossChar.goCharacter.transform.localPosition.x + iFlipDir * sIngameBossChar.v2CharSkill1.x;
                    float fPosY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill1.y;
                    // Effect 32 starts at once from the first skill anchor on the chosen tile,
                    // alongside a BM_CoProcessCharSkill call delayed by fSkillTime.
                    StartCoroutine(BM_CoStartCharEf(32, -1, 0, iTileY, iTileX, fPosX, fPosY, 0f, 0f, 0f, 0f, 0f, null));
                    StartCoroutine(BM_CoProcessCharSkill(-1, -1, fSkillTime));

                    fPosX = sIngameBossChar.goCharacter.transform.localPosition.x + iFlipDir * sIngameBossChar.v2CharSkill2.x;
                    fPosY = sIngameBossChar.goCharacter.transform.localPosition.y + sIngameBossChar.v2CharSkill2.y;
                    // Effect 30 starts from the second anchor, carries iBestDir and is given
                    // fDelayTime and fWaitTime. Sound 26 uses the same delay, and the last
                    // BM_CoProcessCharSkill call waits for their sum.
                    StartCoroutine(BM_CoStartCharEf(30, -1, iBestDir, iTileY, iTileX, fPosX, fPosY, 0f, 0f, fDelayTime, fWaitTime, 0f, null));
                    MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf(26, fDelayTime, false);
                    StartCoroutine(BM_CoProcessCharSkill(-1, 0, fDelayTime + fWaitTime));
                }
                break;
        }

        yield break;
    }
}
