/*
 * Configures NGUI TweenScale components. BM_AddScale tweens a target once from its current scale
 * to a new x and y, keeping z, and can call back on finish. BM_AddScalePingpong plays between two
 * scales with z fixed at 1.
 */
using UnityEngine;

public delegate void AnimationCallback();

public class BM_cTweenScale {
    AnimationCallback pCallback;

    public void BM_AddScale(TweenScale tween, GameObject goTarget, float fXval, float fYval, float fDuration, AnimationCallback pHandler = null) {

        tween.mFactor = 0f;

        tween = TweenScale.Begin(goTarget, fDuration, new Vector3(fXval, fYval, goTarget.transform.localScale.z));

        tween.from = goTarget.transform.localScale;
        tween.to = new Vector3(fXval, fYval, goTarget.transform.localScale.z);
        tween.style = UITweener.Style.Once;

        // The handler is kept in a field and reached through ImpleCallback, so a later BM_AddScale
        // call replaces the callback of any tween still running.
        pCallback = pHandler;
        if (pCallback != null) {
            EventDelegate.Add(tween.onFinished, ImpleCallback);
        }

    }

    public void BM_AddScalePingpong(TweenScale tween, GameObject goTarget, float fStartX, float fStartY, float fTargetX, float fTargetY, float fDuration, bool bLoop = false) {

        tween.mFactor = 0f;

        tween.from = new Vector3(fStartX, fStartY, 1f);
        tween.to = new Vector3(fTargetX, fTargetY, 1f);
        tween.duration = fDuration * 0.5f;
        if (bLoop) {
            tween.style = UITweener.Style.PingPong;
        } else {
            tween.style = UITweener.Style.PingPongOnce;
        }
        tween.PlayForward();
    }


    void ImpleCallback() {
        if (pCallback != null) {
            pCallback();
        }
    }
}
