/*
 * Changes sprite colours on other objects by coroutine. BM_ColorChange lerps a SpriteRenderer's
 * colour once, while BM_ChangeAlphaPingpong loops a new TweenAlpha forward and back and must be
 * started and stopped by the caller.
 */
using System.Collections;
using UnityEngine;

public class BM_cChangeSpriteAlpha : MonoBehaviour {
    public void BM_ColorChange(GameObject go, Color cTarget, float fTime) {
        StartCoroutine(BM_ChangeColor(go, cTarget, fTime));
    }

    IEnumerator BM_ChangeColor(GameObject go, Color cTarColor, float dTime) {
        if (gameObject == null) yield break;

        float fTime = 0f;

        Color cStartColor = go.GetComponent<SpriteRenderer>().color;
        // The start colour never changes, so the loop ends through the time check; Lerp clamps its
        // factor at 1, so the last frame shows the target. Equal colours skip straight to the
        // final assignment.
        while (cStartColor != cTarColor) {
            fTime += Time.deltaTime;
            Color currentColor = Color.Lerp(cStartColor, cTarColor, fTime / dTime);
            go.GetComponent<SpriteRenderer>().color = currentColor;
            if (fTime > dTime) {
                yield break;
            }
            yield return null;
        }
        go.GetComponent<SpriteRenderer>().color = cTarColor;
    }

    public IEnumerator BM_ChangeAlphaPingpong(GameObject go, float dTime = 0.5f, float fStartAlpha = 1f, float fEndAlpha = 0f, float dWaitTime = 0f) {
        TweenAlpha cAlpha = go.AddComponent<TweenAlpha>();
        cAlpha.from = fStartAlpha;
        cAlpha.to = fEndAlpha;
        cAlpha.duration = dTime * 0.5f;
        cAlpha.style = UITweener.Style.Once;
        cAlpha.enabled = false;

        while (true) {
            cAlpha.PlayForward();
            yield return new WaitForSeconds(dTime * 0.5f + 0.01f);
            cAlpha.PlayReverse();
            yield return new WaitForSeconds(dTime * 0.5f + 0.01f + dWaitTime);
        }
    }

}
