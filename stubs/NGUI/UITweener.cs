// Stand-in for NGUI's UITweener, the base of the tweens (TweenAlpha, TweenPosition, TweenScale,
// TweenRotation, TweenHeight). While enabled it runs in Update over game time: the factor moves
// by deltaTime / duration in its direction and the tween applies from..to at that factor to its
// target. A Once (or PingPongOnce) tween that reaches its end disables itself, then runs its
// onFinished delegates. Like a new NGUI component, a tween is enabled and lasts 1 second.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	// PingPongOnce goes to the far end, back, and finishes where it started.
	public enum Style { Once, PingPong, PingPongOnce }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float mFactor;

	float mDirection = 1f;
	bool mTurned;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1000f;
		mFactor += mDirection * step;

		bool finished = false;
		if (mFactor > 1f || mFactor < 0f)
		{
			if (style == Style.Once || (style == Style.PingPongOnce && mTurned))
			{
				finished = true;
			}
			else
			{
				// Bounce back from the end by what went past it.
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mFactor = Mathf.Clamp01(mFactor);
				mDirection = -mDirection;
				mTurned = true;
			}
		}

		if (!finished) { Sample(mFactor, false); return; }

		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	// Applies the tween's value at the factor to its target.
	protected virtual void OnUpdate(float factor, bool isFinished) { }

	void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mTurned = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction, and applied there.
	public void ResetToBeginning()
	{
		mTurned = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Gets the tween of type T on the object (adds it if there is none) and starts it afresh,
	// forward, once, over the duration.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mTurned = false;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	// Ends a tween begun with no duration at once, at its end value.
	protected void FinishNow()
	{
		mFactor = 1f;
		Sample(1f, true);
		enabled = false;
	}
}
