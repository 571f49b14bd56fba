/*
 * Plays a flip-book sprite animation by coroutine: an idle loop over sprIdleSprites and a one-shot
 * touch sequence over sprTouchSprite, with each frame held for fDelayTime. bIsPlayAnim marks a
 * running sequence. bIsPlayTouchAnim is a request the idle loop checks after each frame; the idle
 * loop then hands over to the touch sequence, which restarts idle when done.
 */
using System.Collections;
using UnityEngine;

public class BM_cSpriteAnimation : MonoBehaviour {
    public Sprite[] sprIdleSprites;
    public Sprite[] sprTouchSprite;

    public float fDelayTime;
    public bool bLoop = true;

    public bool bIsHaveTouchAnim;
    bool bIsPlayTouchAnim;
    bool bIsPlayAnim;

    public float fStartWaitTime;
    public float fMidWaitTime;

    public GameObject goEffectPrefab;
    public Transform trEffectParent;
    public Vector3 v3TouchEffectPosition;
    public Vector3 v3TouchEffectRotation;
    GameObject goTouchEffect;

    /// <summary>
    /// Resets both flags and removes a leftover touch effect, so a touch interrupted by disabling
    /// leaves no state behind.
    /// </summary>
    void OnEnable() {
        bIsPlayTouchAnim = false;
        bIsPlayAnim = false;
        Destroy(goTouchEffect);

        if (sprTouchSprite.Length > 0) {
            bIsHaveTouchAnim = true;
        }

        if (sprIdleSprites.Length > 0) {
            StartCoroutine(PlayIdleAnim());
        }
    }

    void OnMouseDown() {
        bIsPlayTouchAnim = true;

    }

    /// <summary>
    /// While a sequence runs the touch is only queued; otherwise, for example after a non-looping
    /// idle has ended, it starts at once.
    /// </summary>
    void OnClick() {
        if (bIsPlayAnim) {
            bIsPlayTouchAnim = true;
        } else {
            StartCoroutine(PlayTouchAnim());
        }
    }

    IEnumerator PlayIdleAnim() {
        int count = 0;
        bIsPlayAnim = true;

        while (true) {
            // fStartWaitTime is waited before frame 0 of every cycle.
            if(count < 1) {
                yield return new WaitForSeconds(fStartWaitTime);
            }

            GetComponent<SpriteRenderer>().sprite = sprIdleSprites[count];

            if (count < sprIdleSprites.Length - 1) {
                count++;
            } else {

                if (!bLoop) {
                    bIsPlayAnim = false;
                    yield break;
                }
                count = 0;
            }
            yield return new WaitForSeconds(fDelayTime);

            // With 6 frames, showing frame 2 makes count 3 = 6/2, so fMidWaitTime is added.
            if(count == sprIdleSprites.Length / 2) {
                yield return new WaitForSeconds(fMidWaitTime);
            }

            if (bIsPlayTouchAnim) {
                StartCoroutine(PlayTouchAnim());
                yield break;
            }
        }

    }

    IEnumerator PlayTouchAnim() {
        int count = 0;
        goTouchEffect = null;
        bIsPlayAnim = true;

        if(goEffectPrefab != null) {
            goTouchEffect = Instantiate(goEffectPrefab);
            goTouchEffect.transform.parent = trEffectParent;
            goTouchEffect.transform.localScale = new Vector3(1f, 1f, 1f);
            goTouchEffect.transform.localPosition = v3TouchEffectPosition;
            goTouchEffect.transform.localRotation = Quaternion.Euler(v3TouchEffectRotation);
        }


        while (count < sprTouchSprite.Length) {
            GetComponent<SpriteRenderer>().sprite = sprTouchSprite[count];
            yield return new WaitForSeconds(fDelayTime);
            count++;
        }

        bIsPlayTouchAnim = false;
        bIsPlayAnim = false;
        Destroy(goTouchEffect);
        if(sprIdleSprites.Length > 0) {
            StartCoroutine(PlayIdleAnim());
        }

    }
}
