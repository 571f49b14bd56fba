/*
 * Drives one NGUI character widget (a UITexture plus a legacy Animation) that appears in game, on
 * the world map, in the lobby or in other UI. Assigning eCharType creates, parents and resets a
 * gauge bar, then swaps the texture through SetCharType. Assigning eCharAnimState dispatches to
 * one of the virtual Play methods, which subclasses can override. Start builds a shadow sized from
 * the texture's opaque pixels and loads boss skill frames. During a boss skill, a coroutine polls
 * the state and iSkill_ImgIndex each frame until the state changes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BM_cAnimCharacter : MonoBehaviour
{
    public UITexture CharTexture;

    /// <summary>
    /// Compared in InitWldCharState against the current progress stage plus one to decide between
    /// player and boss looks.
    /// </summary>
    public int iClearedStageNum;
    public int iCharIndex;
    public int iIngameCharArrIdx;
    public bool bIdleStop = false;
    /// <summary>
    /// Index into spranimBossSkill for the current skill frame; StartBossSkillAnim rereads it every
    /// frame and falls back to slot 0 when that slot is null, so it must stay inside the array
    /// length.
    /// </summary>
    public int iSkill_ImgIndex;

    protected bool bFinishSkill = false;

    public bool bTalkStart;

    public GameObject goShadow;

    [SerializeField]
    protected BM_eCharAnimState _eCharAnim;
    /// <summary>
    /// The field is stored before the switch so the Play methods see the new state; assigning the
    /// same state again replays its animation. eAFTERDIE goes through PlayIdleAnimation, which
    /// checks the stored state to hide the character.
    /// </summary>
    public BM_eCharAnimState eCharAnimState {
        get { return _eCharAnim; }
        set
        {
            _eCharAnim = value;

            if(bFinishSkill) bFinishSkill = true;

            switch (_eCharAnim)
            {
                case BM_eCharAnimState.eIDLE:
                    PlayIdleAnimation();
                    break;
                case BM_eCharAnimState.eWALK:
                    PlayWalkAnimation();
                    break;
                case BM_eCharAnimState.eSKILL:
                    PlaySkillAnimation();
                    break;
                case BM_eCharAnimState.eTOUCH:
                    PlayTouchAnimation();
                    break;
                case BM_eCharAnimState.eHIT:
                    PlayHitAnimation();
                    break;
                case BM_eCharAnimState.eDIE:
                    if(eCharType == BM_eCharacterType.eBOSSINGAME)
                        Debug.Log("아이들 시작");
                    PlayDieAnimation();
                    break;
                case BM_eCharAnimState.eAPPEAR:
                    PlayAppearAnimation();
                    break;
                case BM_eCharAnimState.eAFTERDIE:
                    PlayIdleAnimation();
                    break;
            }


        }
    }

/// <summary>
/// Every assignment reruns InitGaugeBar, which in turn runs SetCharType, so setting the type is
/// what swaps textures and prepares the gauge.
/// </summary>
public BM_eCharacterType eCharType
    {
        get { return _eCharType; }
        set {
            _eCharType = value;
            InitGaugeBar();
        }
    }
    [SerializeField]
    protected BM_eCharacterType _eCharType;

    public GameObject goGaugeBar;

    /// <summary>
    /// Awake allocates two empty slots in each array; for characters that do not load boss frames,
    /// spranimBossSkill keeps those two null slots.
    /// </summary>
    public Texture2D[] spranimSkill;
    public Texture2D[] spranimBossSkill;

    public string strIdleAnimName = "idle_01";
    public string strWalkAnimName = "walk_01";
    public string strAppearAnimName = "appear_01";
    public string strHitAnimName = "hit_01";
    public string strDieAnimName = "die_01";

    Animation animCharacter;

    // Use this for initialization
    public virtual void Awake()
    {
        // Awake fetches components and gives the object a 256 by 256 collider whose centre is 128
        // up, spanning y 0 to 256 to match the bottom pivot set in Start.
        CharTexture = GetComponent<UITexture>();

        spranimSkill = new Texture2D[2];
        spranimBossSkill = new Texture2D[2];
        animCharacter = GetComponent<Animation>();

        BoxCollider boxCol = null;

		if(gameObject.GetComponent<BoxCollider>() == null)
		{
			boxCol = gameObject.AddComponent<BoxCollider>();
		}

		boxCol = gameObject.GetComponent<BoxCollider>();
		boxCol.size = new Vector3(256f, 256f, 1f);
		boxCol.center = Vector3.up * 128f;
    }

    public virtual void Start()
    {
        // The boss texture is assigned before MakePixelPerfect so the widget takes that texture's
        // pixel size.
        if (this.eCharType == BM_eCharacterType.eBOSSINGAME)
            CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
            
        CharTexture.pivot = UIWidget.Pivot.Bottom;
        CharTexture.MakePixelPerfect();

        // CreateShadow reads pixels of CharTexture.mainTexture, so it has to run after the texture
        // above is set.
        goShadow = CreateShadow();

        if(!(this is BM_cAnimCharacter_C000_1))
        {
            if(eCharType == BM_eCharacterType.eBOSSINGAME)
                spranimBossSkill = Resources.LoadAll<Texture2D>(MonoSingleton<BM_cAppController>.Instance.StrbString(new object[] { "texture/Character/AnimSprite/Boss/C", iCharIndex.ToString("D3"), "/Skill" }));

            // Frames narrower than 10 pixels are set to null, so StartBossSkillAnim shows slot 0
            // in their place.
            for(int i=0; i<spranimBossSkill.Length; i++)
            {
                if (spranimBossSkill[i] != null && spranimBossSkill[i].width < 10)
                {
                    spranimBossSkill[i] = null;
                }
            }
        }

        if(this.eCharType == BM_eCharacterType.eSETLOBBYSHELF)
        {
            // Puts the parent and its children on layer 9.
            BM_cAppController.SetLayerRecursive(gameObject.transform.parent.gameObject, 9);
        }
    }

    public void SetSkillAnimSprite(int iIndex)
    {

    }

    /// <summary>
    /// An index below 1 is always the player look. If a new stage was just cleared with progress at
    /// most 150, the type is left unchanged. Otherwise, with progress 4, iClearedStageNum 4 gives 5
    /// &gt; 4 and the player look, while 5 gives 5 &gt; 5 false and the boss look.
    /// </summary>
    public void InitWldCharState()
    {
        if(iCharIndex < 1)
        {
            eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
            return;
        }

        if (MonoSingleton<BM_cAppController>.Instance.bClearNewStage &&
            MonoSingleton<BM_cAppController>.Instance.iProgressStageNum <= 150)
        {
            //처음 스테이지를 클리어 했을 때 월드맵에 입장했을 경우: 스테이지 진행도 증가
        }
        else
        {
            if (MonoSingleton<BM_cAppController>.Instance.iProgressStageNum + 1 > iClearedStageNum)
            {
                eCharType = BM_eCharacterType.eMYCHARACTERWORLDMAP;
            }
            else
            {
                eCharType = BM_eCharacterType.eBOSSWORLDMAP;
            }
            //진행한 스테이지: 다음 스테이지부터
        }
    }

    /// <summary>
    /// Only world map, lobby shelf and UI characters restart idle when enabled; in-game characters
    /// keep whatever state they had.
    /// </summary>
    public virtual void OnEnable()
    {
        if (CharTexture == null)
            CharTexture = GetComponent<UITexture>();

        if (eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP ||
            eCharType == BM_eCharacterType.eBOSSWORLDMAP ||
            eCharType == BM_eCharacterType.eSETLOBBYSHELF ||
            eCharType == BM_eCharacterType.eSETUI)
        {
            eCharAnimState = BM_eCharAnimState.eIDLE;
        }
    }

    void OnClick()
    {
    }

    #region [GaugeBar Pos]

    public Vector2 v2GaugebarPosition
    {
        get
        {
            if (goGaugeBar == null) return Vector2.zero;

            // Only the "0_InGame" scene gives a position: the camera's local position is
            // transformed through the gauge bar into world space and z is dropped. Every other
            // scene gives zero.
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_InGame":
                    return goGaugeBar.transform.TransformPoint(MonoSingleton<BM_cGameController>.Instance.trCharCam.localPosition);
            }
            return Vector2.zero;
        }
    }

    #endregion

    /// <summary>
    /// iCurImgIndex starts at -1 so the first loop pass always applies a frame; afterwards the
    /// texture changes only when iSkill_ImgIndex changes. Once the state leaves eSKILL, the boss
    /// texture or the roster image for iCharIndex is restored.
    /// </summary>
    protected virtual IEnumerator StartBossSkillAnim(bool bBoss)
    {
        int iCurImgIndex = -1;
        if(spranimBossSkill[iSkill_ImgIndex] == null)
        {
            CharTexture.mainTexture = spranimBossSkill[0];
        }
        else
        {
            CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
        }
        
        while (eCharAnimState == BM_eCharAnimState.eSKILL)
        {
            if (iSkill_ImgIndex != iCurImgIndex)
            {
                if (spranimBossSkill[iSkill_ImgIndex] == null)
                {
                    CharTexture.mainTexture = spranimBossSkill[0];
                }
                else
                {
                    CharTexture.mainTexture = spranimBossSkill[iSkill_ImgIndex];
                }

                iCurImgIndex = iSkill_ImgIndex;
            }

            yield return null;
        }

        if (bBoss)
        {
            CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
        }
        else
        {
            CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
        }
    }

    void InvokeDestroyDlg()
    {
        // Clears the talk flag.
        bTalkStart = false;
    }

    /// <summary>
    /// Scans rows from the bottom for the first pixel with alpha above zero to get iHeight, then
    /// scans columns from the left, leaving out the top 100 rows, for the first opaque column. The
    /// width assumes a 256-wide sprite centred on x 128: a first opaque column of 40 gives (128 -
    /// 40) * 2 = 176. A fully transparent texture leaves both at 0, giving width 256 at height 10.
    /// </summary>
    public virtual GameObject CreateShadow()
    {
        // This local hides the field; Start stores the returned object into the field.
        GameObject goShadow = Instantiate(Resources.Load<GameObject>("texture/Character/Ch_Shadow/CharShadow"));
        // Parented beside the character rather than under it, so the character's own scaling and
        // moving do not carry the shadow.
        goShadow.transform.parent = transform.parent;

        Texture2D sprChar = (Texture2D)CharTexture.mainTexture;

        sprChar.Apply();

		bool bFinish = false;

		int iHeight = 0;

		int iHalfWidth = 0;

		for (int h = 0; h < sprChar.height; h++)
		{
			for (int v = 0; v < sprChar.width; v++)
			{
				Color color = sprChar.GetPixel(v, h);
				if (color.a > 0)
				{
					iHeight = h;
					bFinish = true;
					break;
				}
			}
			if (bFinish) break;
		}
        
		bFinish = false;
		for (int v = 0; v < sprChar.width; v++)
		{
			for (int h = 0; h < sprChar.height-100; h++)
			{
				Color color = sprChar.GetPixel(v, h);
				if (color.a > 0)
				{
					iHalfWidth = v;
					bFinish = true;
					break;
				}
			}
			if (bFinish) break;
		}

		int iSetWidth = (128 - iHalfWidth) * 2;

		goShadow.transform.localPosition = Vector3.up * (iHeight + 10);
        // The C000_1 subclass keeps its shadow at the parent's origin instead of the measured
        // height.
        if (this is BM_cAnimCharacter_C000_1) goShadow.transform.localPosition = Vector3.zero;

        UISprite spriteShadow = goShadow.GetComponent<UISprite>();
        goShadow.transform.localScale = new Vector3(1f,1f,1f);
        spriteShadow.width = iSetWidth;
        spriteShadow.height = 50;
        // Depth -1 draws the shadow behind the character widget.
        spriteShadow.depth = -1;

        return goShadow;
    }

    /// <summary>
    /// Plays the mission clip, then sets the player fill to value/max or the boss slider to 0.15 +
    /// 0.85 * value/max, so 50 of 100 gives 0.575 and 0 still shows 0.15. iMaxValue is expected to
    /// be above zero. Scenes other than "0_InGame" and other types are left untouched.
    /// </summary>
    public void SetGaugeBar(int iValue, int iMaxValue)
    {
        string strSceneName = MonoSingleton<BM_cAppController>.Instance.strSceneName;

		switch(strSceneName){

		case "0_InGame":
				{
					string strClipName = MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name;

					switch (eCharType)
					{
						case BM_eCharacterType.eMYCHARACTERINGAME:
                            goGaugeBar.GetComponent<Animation>().Play(strClipName);
							goGaugeBar.transform.Find("Foreground").GetComponent<UISprite>().fillAmount = (float)iValue / (float)iMaxValue;
							break;
						case BM_eCharacterType.eBOSSINGAME:
                            goGaugeBar.GetComponent<Animation>().Play(strClipName);
							goGaugeBar.GetComponent<UISlider>().value = 0.15f + 0.85f * iValue / iMaxValue;
							break;
						default:
							break;
					}

				}
				break;
			default:
				break;
		}
    }

    /// <summary>
    /// A prefab is created only when no gauge exists yet. In "0_InGame" the gauge is parented
    /// beside the character and given an Animation holding the mission clip with autoplay off, so
    /// SetGaugeBar can play it by name. The player fill is reset to 0 and the boss slider to full.
    /// </summary>
    public void InitGaugeBar()
    {
        if (goGaugeBar == null)
        {
            switch (eCharType) 
            {
                case BM_eCharacterType.eMYCHARACTERINGAME:
                    goGaugeBar = Instantiate(Resources.Load<GameObject>("CharAnim/CharObject/CharacterGauge"));
                    break;
                case BM_eCharacterType.eBOSSINGAME:
                    goGaugeBar = Instantiate(Resources.Load<GameObject>("CharAnim/CharObject/BossGauge"));
                    break;
            }
        }

        if(eCharType == BM_eCharacterType.eBOSSINGAME
            || eCharType == BM_eCharacterType.eMYCHARACTERINGAME)
        {
            switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
            {
                case "0_InGame":
                    goGaugeBar.transform.parent = transform.parent;
                    goGaugeBar.transform.localScale = Vector3.one;
                    goGaugeBar.AddComponent<Animation>().AddClip(MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip, MonoSingleton<BM_cGameController>.Instance.m_MissionanimClip.name);
                    goGaugeBar.GetComponent<Animation>().playAutomatically = false;

                    goGaugeBar.layer = (int)BM_eLayer.CHAR;
                    break;
                default:
                    break;
            }
        }
        
        switch (eCharType)
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                goGaugeBar.transform.Find("Foreground").GetComponent<UISprite>().fillAmount = 0;
                break;
            case BM_eCharacterType.eBOSSINGAME:
                goGaugeBar.GetComponent<UISlider>().value = 1;
                break;
        }
        SetCharType();
    }

    /// <summary>
    /// Only the in-game boss in "0_InGame" and the world-map boss change here; other types keep
    /// their current texture.
    /// </summary>
    protected virtual void SetCharType()
    {
        if (CharTexture == null)
            CharTexture = GetComponent<UITexture>();

        switch (eCharType)
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                break;
            case BM_eCharacterType.eBOSSINGAME:
                switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
                {
                    case "0_InGame":
                        CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
                        goGaugeBar.layer = (int)BM_eLayer.CHAR;
                        Texture2D sprBossChar = (Texture2D)CharTexture.mainTexture;
                        // The boss slot comes from the map number halved with integer division, so
                        // maps 4 and 5 both read entry 2.
                        int iBossCreateHeight = MonoSingleton<BM_cAppController>.Instance.sBossStatus[MonoSingleton<BM_cGameController>.Instance.m_aiSetBossArrIdx[MonoSingleton<BM_cGameController>.Instance.m_iIngameMapNum / 2]].iBossCharHeight;
                        Transform trBossGauge = goGaugeBar.gameObject.transform;
                        // With iBossCharHeight 200 and a 256 by 256 texture, y = 200 - 128 + 133 =
                        // 205 and x = -102.4.
                        trBossGauge.localPosition = Vector3.up * (iBossCreateHeight - sprBossChar.height * 0.5f + 175 - 42) + Vector3.left * sprBossChar.width * 0.4f;
                        trBossGauge.Find("Background").localPosition = Vector3.zero;
                        trBossGauge.Find("Foreground").localPosition = new Vector3(20,0,0);

                        trBossGauge.Find("Foreground").GetComponent<UISprite>().depth = 2;
                        trBossGauge.Find("Foreground").GetComponent<UISprite>().width = 157;
                        // A copy of the boss face is parented under the gauge so it moves and
                        // hides with it.
                        GameObject goBossFace = Instantiate(MonoSingleton<BM_cUI_Ingame>.Instance.goBossFace);
                        goBossFace.transform.parent = trBossGauge;
                        goBossFace.transform.localPosition = new Vector3(4.7f, 0, 0);
                        break;
                    default:
                        break;
                }
                break;
            case BM_eCharacterType.eMYCHARACTERWORLDMAP:
                break;
            case BM_eCharacterType.eBOSSWORLDMAP:
                if (CharTexture == null)
                    CharTexture = GetComponent<UITexture>();

                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
                break;
            case BM_eCharacterType.eSETLOBBYSHELF:
                break;
            case BM_eCharacterType.eSETUI:
                break;
        }
    }

    /// <summary>
    /// Stopping only acts if the idle clip is playing; unstopping always restarts it.
    /// </summary>
    public virtual void StopIdleAnimation(bool bStop)
    {
        bIdleStop = bStop;
        if(bStop)
        {
            if(animCharacter.IsPlaying(strIdleAnimName))
                animCharacter.Stop(strIdleAnimName);
        }
        else
        {
            animCharacter.Play(strIdleAnimName);
        }
    }

    /// <summary>
    /// In eAFTERDIE the gauge is hidden and the parent moved to (1000, 1000) before idle plays. In
    /// eIDLE the texture for the current type is restored and a hidden boss gauge is shown again.
    /// </summary>
    public virtual void PlayIdleAnimation()
    {
        if(eCharAnimState == BM_eCharAnimState.eAFTERDIE)
        {
            if(goGaugeBar != null && goGaugeBar.activeInHierarchy) goGaugeBar.SetActive(false);
            transform.parent.localPosition = new Vector3(1000f, 1000f, 0);
        }

        animCharacter.Play(strIdleAnimName);

        if(eCharAnimState == BM_eCharAnimState.eIDLE)
        {
            if(eCharType == BM_eCharacterType.eBOSSINGAME)
            {
                if(!(this is BM_cAnimCharacter_C000_1))
                    CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;

                if(goGaugeBar != null && goGaugeBar.activeInHierarchy == false)
                    goGaugeBar.SetActive(true);
            }
            else if(eCharType == BM_eCharacterType.eMYCHARACTERWORLDMAP)
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharImage[iCharIndex].texture;
            else if(eCharType == BM_eCharacterType.eBOSSWORLDMAP)
                CharTexture.mainTexture = MonoSingleton<BM_cAppController>.Instance.sprCharBoss.texture;
        }
    }
    public virtual void PlayWalkAnimation()
    {
        animCharacter.Play(strWalkAnimName);
    }
    public virtual void PlayTouchAnimation()
    { }
    /// <summary>
    /// Stops the idle and walk clips and resets local position and scale before the skill. Only the
    /// in-game boss starts a frame coroutine, and that coroutine ends when the state leaves eSKILL.
    /// </summary>
    public virtual void PlaySkillAnimation()
    {
        if (animCharacter.IsPlaying(strIdleAnimName))
            animCharacter.Stop(strIdleAnimName);

        if (animCharacter.IsPlaying(strWalkAnimName))
            animCharacter.Stop(strWalkAnimName);
            
        transform.localPosition = Vector3.zero;
        transform.localScale = new Vector3(1f, 1f, 1f);

        switch (eCharType)
        {
            case BM_eCharacterType.eMYCHARACTERINGAME:
                break;
            case BM_eCharacterType.eBOSSINGAME:
                StartCoroutine(StartBossSkillAnim(true));
                break;
            case BM_eCharacterType.eMYCHARACTERWORLDMAP:
                break;
            case BM_eCharacterType.eBOSSWORLDMAP:
                break;
            case BM_eCharacterType.eSETLOBBYSHELF:
                break;
            case BM_eCharacterType.eSETUI:
                break;
        }
    }
    public virtual void PlayHitAnimation()
    {
        animCharacter.Play(strHitAnimName);
    }
    /// <summary>
    /// Expects both goGaugeBar and goShadow to exist, which holds for the in-game types that
    /// InitGaugeBar and Start set up.
    /// </summary>
    public virtual void PlayDieAnimation()
    {
        goGaugeBar.SetActive(false);
        animCharacter.Play(strDieAnimName);
        goShadow.SetActive(false);
    }
    /// <summary>
    /// The boss gauge stays hidden while appearing; the next eIDLE makes PlayIdleAnimation show it.
    /// </summary>
    public virtual void PlayAppearAnimation()
    {
        animCharacter.Play(strAppearAnimName);

        if (eCharType == BM_eCharacterType.eBOSSINGAME)
        {
            goGaugeBar.SetActive(false);
        }
    }

    public void PlayChangeShow()
    {
    }

    public void BM_BossAppear()
    {
        // Forwards to the game controller's boss landing step.
        MonoSingleton<BM_cGameController>.Instance.BM_SetBossLanding();
    }

    /// <summary>
    /// Ignored during a skill so the eSKILL loops run until the skill itself changes the state.
    /// </summary>
    public void ResetToIdle()
    {
        if(eCharAnimState == BM_eCharAnimState.eSKILL)
            return;

        eCharAnimState = BM_eCharAnimState.eIDLE;
    }

    void SwitchImageSkill(int iImgIndex)
    {

    }

    /// <summary>
    /// Alternates spranimSkill[0] and [1] every 0.1 seconds (iIndex % 2 gives 0, 1, 0, 1) while the
    /// state stays eSKILL.
    /// </summary>
    IEnumerator SkillImgSwitch()
    {
        int iIndex = 0;
        while(eCharAnimState == BM_eCharAnimState.eSKILL)
        {
            CharTexture.mainTexture = spranimSkill[iIndex%2];
            iIndex++;

            yield return new WaitForSeconds(0.1f);
        }
    }
}
