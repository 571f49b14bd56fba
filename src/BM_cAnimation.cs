using System.Collections;
using UnityEngine;

/// <summary>
/// 애니메이션을 출력할 때 사용한다.
/// 추가적으로 터치 애니메이션 클립이 존재한다면, 터치 애니메이션 클립 이름을 입력해 줘야 함.
/// 애니메이션은 반드시 오브젝트 아래에 있어야 한다.(부모에 있으면 안됨)
/// 이미지교체를 하고 싶다면, 터치시 바뀔 이미지는 Touch Spite에 연결하면 됨.
/// </summary>
[RequireComponent(typeof(Animation))]
public class BM_cAnimation : MonoBehaviour {
    /// <summary>
    /// Needs strIdleName and strTouchName to name clips on this Animation; the touch clip length is
    /// read through the indexer.
    /// </summary>
    private Animation myAnimation;

    public Sprite baseSprite;
    public Sprite touchSprite;
    public string strIdleName;
    public string strTouchName;

    public bool bIsHaveTouchAnim;
    public bool bIsPlayTouchAnim;

    void OnEnable() {
        myAnimation = GetComponent<Animation>();

        if (!string.IsNullOrEmpty(strTouchName)) {
            bIsHaveTouchAnim = true;
        }

        if (!string.IsNullOrEmpty(strIdleName)) {
            StartCoroutine(PlayIdle());
        }
    }

    void OnClick() {
        if (!bIsHaveTouchAnim) {
            return;
        }
        bIsPlayTouchAnim = true;
        // 대기 애니가 돌고 있으면 그 루프가 터치 애니를 튼다
        if (string.IsNullOrEmpty(strIdleName)) {
            StartCoroutine(PlayTouch());
        }
    }

    IEnumerator PlayIdle() {
        myAnimation.Play(strIdleName);
        ChangeSprite(false);
        while (true) {
            // Polled once per frame. The loop waits for PlayTouch to finish before it polls again.
            if (bIsPlayTouchAnim) {
                yield return StartCoroutine(PlayTouch());
            }
            yield return null;
        }
    }

    IEnumerator PlayTouch() {
        myAnimation.Stop(strIdleName);
        myAnimation.Play(strTouchName);
        ChangeSprite(true);

        // The wait is the clip length in seconds, so the idle clip resumes only after the touch
        // clip ends.
        yield return new WaitForSeconds(myAnimation[strTouchName].clip.length);

        if (myAnimation.IsPlaying(strTouchName)) {
            myAnimation.Stop(strTouchName);
        }

        // Cleared only after the touch clip ends, so a tap made while it plays is dropped rather
        // than queued.
        bIsPlayTouchAnim = false;
        myAnimation.Play(strIdleName);
    }

    void ChangeSprite(bool change) {
        // Sprite swapping needs a SpriteRenderer and happens only when touchSprite is assigned.
        if (touchSprite != null) {
            if (!change) {
                this.GetComponent<SpriteRenderer>().sprite = baseSprite;
            } else {
                this.GetComponent<SpriteRenderer>().sprite = touchSprite;
            }
        }
    }
}
