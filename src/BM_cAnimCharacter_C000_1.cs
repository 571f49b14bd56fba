/*
 * Adds the C000_1 boss's extra sprite effects on top of the base character animation. Awake loads
 * grade-specific body and skill textures. For the in-game boss type only, it also builds a lamp
 * widget and two hidden smoke widgets as children. Start swaps the body texture in, and
 * PlayIdleAnimation starts a coroutine that cycles lamp frames while the character idles or walks.
 * StartBossSkillAnim shows the skill image, shifts the lamp and blinks smoke until the skill state
 * ends, then restores the body. On death, ChangeBody runs after the die clip, loads the destroyed
 * textures and sets eAFTERDIE, which ends the idle loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 경로이동과 애니메이션 연출을 담당하는 스크립트
/// 캐릭터 이미지 할당, 회전, 효과 애니
/// </summary>
public class BM_cAnimCharacter_C000_1 : BM_cAnimCharacter {

    /// <summary>
    /// Grade-specific body texture loaded in Awake, applied in Start and restored when a skill
    /// animation ends. It stays null when the grade is not 1 to 3, and then Start leaves the body
    /// texture alone.
    /// </summary>
    Texture2D       cMyTexture = null;              // Boss시작할때 몸통교체 시작시점에서 d
    /// <summary>
    /// Created only for eBOSSINGAME. The idle and skill coroutines and ChangeBody all write its
    /// texture or position.
    /// </summary>
    protected UITexture cLampTexture = null;        // Lamp 램프 부분 부드럽게 교체됨
    Animation       cBossAnimation = null;          // 보스 스킬
    AnimationClip   clip = null;
    /// <summary>
    /// Set while IdleSpriteAnimation runs so PlayIdleAnimation does not start a second copy of the
    /// coroutine. Cleared when its loop exits, and also by ChangeBody.
    /// </summary>
    bool            bPlayIdleSpriteAnim = false;    // 스프라이트 연출 시작유무
    /// <summary>
    /// Selects the asset folder set: 1, 2 and 3 map to C000_1_1, C000_1_2 and C000_1_3. Any other
    /// value loads no body or skill images.
    /// </summary>
    public int          _BossGrade = 0;

    #region Set Texture
    /// <summary>
    /// Lamp's resting local position, (0, 20, 0) as set in Awake. The idle coroutine offsets from
    /// it.
    /// </summary>
    Vector3 v3LampPos = Vector3.zero;
    /// <summary>
    /// Frames 0 to 2 are cycled while idle; frame 3 is shown during a skill.
    /// </summary>
    Texture2D[] texLamp = new Texture2D[4];         // Lamp Sprite용 Boss체에 있는 램프
    /// <summary>
    /// Smoke widget i shows smoke texture i. Both start inactive and only the skill coroutine
    /// toggles them.
    /// </summary>
    Texture2D[] texSmoke = new Texture2D[2];        // Smoke Sprite용
    UITexture[] cSmoke1 = new UITexture[2];    //Smoke용 sprite
    #endregion

    #region LifeLoop
    public override void Awake( ) {
        base.Awake( );
        // The lamp, the smoke widgets and the idle animation name exist only for the in-game boss.
        // Other types skip straight to the grade-based texture loads.
        if ( eCharType == BM_eCharacterType.eBOSSINGAME ) {
            strIdleAnimName = "Boss_idle";

            #region Set Lamp
            for ( int i = 0; i < texLamp.Length; i++ ) {
                // Passes the path prefix and the 1-based index (1 to 4) to StrbString to form each
                // resource path.
                texLamp[i] = Resources.Load < Texture2D >( MonoSingleton < BM_cAppController >.Instance.StrbString(new object[] {"texture/Character/AnimSprite/Boss/C000_1/c000_1_lamp", ( i + 1 ) }) );
            }
            #endregion

            #region Set Smoke
            for ( int i = 0; i < texSmoke.Length; i++ ) {
                texSmoke[i] = Resources.Load < Texture2D > (MonoSingleton < BM_cAppController >.Instance.StrbString(new object[] { "texture/Character/AnimSprite/Boss/C000_1/c000_1_smoke", ( i + 1 ) }) );
            }

            // 램프
            GameObject objLamp = new GameObject("Lamp");
            objLamp.transform.parent = transform;
            // With the bottom pivot set below, this places the lamp's bottom edge 20 units above
            // the character origin.
            objLamp.transform.localPosition = new Vector3( 0 , 20 , 0 );
            objLamp.transform.localScale = Vector3.one;
            cLampTexture = objLamp.AddComponent<UITexture>();
            cLampTexture.pivot = UIWidget.Pivot.Bottom;
            // Negative depth places the lamp behind NGUI widgets of higher depth in the same
            // panel.
            cLampTexture.depth = -1;
            v3LampPos = cLampTexture.transform.localPosition;
            cLampTexture.mainTexture = texLamp[0];
            // Sizes the widget to the first lamp frame's pixel dimensions.
            cLampTexture.MakePixelPerfect();

            // 연기
            GameObject objSmoke1 = new GameObject("Smoke1");
            GameObject objSmoke2 = new GameObject("Smoke2");
            objSmoke1.transform.parent = transform;
            objSmoke2.transform.parent = transform;
            objSmoke1.transform.localScale = Vector3.one;
            objSmoke2.transform.localScale = Vector3.one;
            objSmoke1.transform.localPosition = Vector3.zero;
            objSmoke2.transform.localPosition = Vector3.zero;
            cSmoke1[ 0 ] = objSmoke1.AddComponent<UITexture>();
            cSmoke1[ 1 ] = objSmoke2.AddComponent<UITexture>();
            for ( int i = 0; i < cSmoke1.Length; i++ ) {
                cSmoke1[ i ].mainTexture = texSmoke[ i ];
                cSmoke1[ i ].MakePixelPerfect();
            }
            // Smoke stays hidden until StartBossSkillAnim toggles it.
            objSmoke1.SetActive( false );
            objSmoke2.SetActive( false );
            #endregion
        }

        #region Set Skill img
        // Both skill slots get the same image for each grade, so either skill image index shows
        // it.
        switch ( OriginBossGrade) {
            case 1:
                spranimBossSkill [ 0 ] = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_a2" );
                spranimBossSkill [ 1 ] = Resources.Load < Texture2D > ("texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_a2" );
                break;

            case 2:
                spranimBossSkill [ 0 ] = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a2" );
                spranimBossSkill [ 1 ] = Resources.Load < Texture2D > ("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_a2" );
                break;

            case 3:
                spranimBossSkill [ 0 ] = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_a2" );
                spranimBossSkill [ 1 ] = Resources.Load < Texture2D > ("texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_a2" );
                break;
        }

        switch ( OriginBossGrade ) {
            case 1:
                cMyTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1" );
                break;

            case 2:
                cMyTexture = Resources.Load < Texture2D > ("texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1" );
                break;

            case 3:
                cMyTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2" );
                break;
        }
        #endregion
    }

    public override void Start( ) {
        base.Start();
        // CharTexture comes from the base class. It is replaced only for the in-game boss, and
        // only when a grade texture was loaded.
        if ( cMyTexture != null && eCharType == BM_eCharacterType.eBOSSINGAME ) {
            CharTexture.mainTexture = cMyTexture;
        }
    }
    /// <summary>
    /// Read-only view of _BossGrade used by every grade switch in this class.
    /// </summary>
    public int OriginBossGrade { get { return _BossGrade; } }
    #endregion

    #region Normal
    /// <summary>
    /// Animation, Script 실행
    /// </summary>
    public override void PlayIdleAnimation( ) {
        base.PlayIdleAnimation();
        switch ( eCharType ) {
            case BM_eCharacterType.eBOSSINGAME:
                // Keeps a single lamp coroutine per object.
                if( bPlayIdleSpriteAnim == false ) {
                    StartCoroutine( IdleSpriteAnimation() );
                }
                break;
        }
    }
    /// <summary>
    /// MSprite의 램프 부분 깜빡반복
    /// </summary>
    protected virtual IEnumerator IdleSpriteAnimation() {
        int iCnt = 0;
        bPlayIdleSpriteAnim = true;
        if ( cLampTexture != null ) {
            // Grade 3 nudges the lamp 2 units left, e.g. (0,20,0) becomes (-2,20,0). Grade 0
            // leaves it where it is. Other grades reset it to the resting position, undoing any
            // skill shift.
            switch ( OriginBossGrade ) {
                case 3:
                    cLampTexture.transform.localPosition = v3LampPos + Vector3.left * 2;
                    break;

                case 0:
                    break;

                default:
                    cLampTexture.transform.localPosition = v3LampPos;
                    break;
            }
        }
        // Loops only while idle or walking. Switching to skill, die or after-die ends it after the
        // current wait.
        while ( ( eCharAnimState == BM_eCharAnimState.eIDLE ) || ( eCharAnimState == BM_eCharAnimState.eWALK ) ) {
            // Lamp Blink - Bloom
            if ( texLamp[ iCnt ] == null ) {
                // A missing frame waits one frame and retries the same index without advancing.
                yield return null;
                continue;
            }
            cLampTexture.mainTexture = texLamp[ iCnt ];
            yield return new WaitForSeconds( 0.2f );

            iCnt++;
            // With four frames, the reset fires when iCnt passes 2, giving 0,1,2,0,... at 0.2 s
            // each. Frame 3 is left for the skill pose.
            if ( iCnt > texLamp.Length - 2 ) iCnt = 0;
        }
        bPlayIdleSpriteAnim = false;
    }
    /// <summary>
    /// 스킬 사용시 sprite img 변경, Lamp 연기 교체
    /// </summary>
    protected override IEnumerator StartBossSkillAnim( bool bBoss ) {
        // -1 never matches a real image index, so the first loop pass always reapplies the image
        // and lamp position.
        int iCurImgIndex = -1;
        int iCnt = 0;

        // Requires the lamp and smoke widgets, which Awake builds only for eBOSSINGAME.
        cLampTexture.mainTexture = texLamp[ 3 ];

        // Lamp position shift calculate
        Vector3 v3Shift_Pos = Vector3.zero;
        Vector3 v3DoubleShiftPos = Vector3.zero;
        // Offsets are taken from the lamp's current position. After grade 3 idle at (-2,20,0), the
        // shifts are (-13,20,0) and (8,20,0). Grade 1 keeps the lamp in place, and other grades
        // leave both vectors at zero.
        switch ( OriginBossGrade ) {
            case 3:
                v3Shift_Pos = cLampTexture.transform.localPosition + Vector3.left * 11;
                v3DoubleShiftPos = cLampTexture.transform.localPosition + Vector3.right * 10;
                break;

            case 2:
                v3Shift_Pos = cLampTexture.transform.localPosition + Vector3.right * 3;
                v3DoubleShiftPos = cLampTexture.transform.localPosition + Vector3.right * 6;
                break;

            case 1:
                v3Shift_Pos = cLampTexture.transform.localPosition;
                v3DoubleShiftPos = cLampTexture.transform.localPosition;
                break;
        }
        // A null image at the current index falls back to slot 0 with the single shift.
        if ( spranimBossSkill[ iSkill_ImgIndex ] == null ) {
            CharTexture.mainTexture = spranimBossSkill[ 0 ];
            cLampTexture.transform.localPosition = v3Shift_Pos;
        }
        else {
            CharTexture.mainTexture = spranimBossSkill[ iSkill_ImgIndex ];
            switch ( iSkill_ImgIndex ) {
                case 0:
                    cLampTexture.transform.localPosition = v3Shift_Pos;
                    break;

                case 1:
                    cLampTexture.transform.localPosition = v3DoubleShiftPos;
                    break;

                default:
                    break;
            }
        }

        // Re-checks every 0.2 s, so a change of iSkill_ImgIndex mid-skill swaps the image and lamp
        // position once per change.
        while ( eCharAnimState == BM_eCharAnimState.eSKILL ) {
            if ( ( iSkill_ImgIndex != iCurImgIndex ) ) {
                if ( spranimBossSkill[ iSkill_ImgIndex ] == null ) {
                    CharTexture.mainTexture = spranimBossSkill[ 0 ];
                    cLampTexture.transform.localPosition = v3Shift_Pos;
                }
                else {
                    CharTexture.mainTexture = spranimBossSkill[ iSkill_ImgIndex ];
                    switch ( iSkill_ImgIndex ) {
                        case 0:
                            cLampTexture.transform.localPosition = v3Shift_Pos;
                            break;

                        case 1:
                            cLampTexture.transform.localPosition = v3DoubleShiftPos;
                            break;

                        default:
                            break;
                    }
                }

                iCurImgIndex = iSkill_ImgIndex;
            }

            // 0.2 초 단위로 Smoke spr Blink
            cSmoke1[ iCnt ].gameObject.SetActive( true );
            yield return new WaitForSeconds( 0.2f );
            cSmoke1[ iCnt ].gameObject.SetActive( false );
            iCnt++;
            // Smoke 0 shows only on the first pass. Afterwards iCnt stays 1, so smoke 1 is shown
            // for each later 0.2 s step.
            if ( iCnt > 1 ) iCnt = 1;
        }

        // 스킬 연출 종료시
        for( int i = 0; i < cSmoke1.Length; i++ )
            cSmoke1[ i ].gameObject.SetActive( false );
        // Runs once the state leaves eSKILL, after both smoke widgets are hidden, and restores the
        // grade body texture.
        CharTexture.mainTexture = cMyTexture;
    }

    public override void PlayAppearAnimation( ) {
        base.PlayAppearAnimation();
    }

    public override void PlayHitAnimation( ) {
        base.PlayHitAnimation();
    }

    /// <summary>
    /// 사망 애니메이션
    /// </summary>
    public override void PlayDieAnimation( ) {
        base.PlayDieAnimation();
        // Schedules ChangeBody after the die clip's length, read from this object's Animation
        // component by the name strDieAnimName.
        Invoke("ChangeBody", GetComponent< Animation >()[ strDieAnimName ].length );
    }

    /// <summary>
    /// 보스 사망시 몸체 교체, 램프 부분도 주저 앉히기
    /// </summary>
    protected virtual void ChangeBody( ) {
        // Clears the flag together with the eAFTERDIE state set below, so the idle loop stops and
        // a later idle call may start it again.
        bPlayIdleSpriteAnim = false;
        switch ( OriginBossGrade ) {
            case 1:
                CharTexture.mainTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_1/c000_1_Destroy" );
                break;

            case 2:
                CharTexture.mainTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_2/c000_1_1_Destroy" );
                break;

            case 3:
                CharTexture.mainTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/C000_1_3/c000_1_2_Destroy" );
                break;
        }
        cLampTexture.mainTexture = Resources.Load < Texture2D > ( "texture/Character/AnimSprite/Boss/C000_1/c000_1_lamp_Destroy" );
        // Resets any rotation to zero for the destroyed pose.
        transform.localEulerAngles = Vector3.zero;
        // Ends the idle lamp loop, whose condition requires idle or walk.
        eCharAnimState = BM_eCharAnimState.eAFTERDIE;
    }
    #endregion
}
