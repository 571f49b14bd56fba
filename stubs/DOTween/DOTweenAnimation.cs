// Stand-in for DOTween Pro's DOTweenAnimation component. The tween that a scene sets up on it
// (what it moves, fades or scales) is scene data and not here, so it drives no target: it keeps
// the tween's state, an elapsed time that runs over game time (Time.deltaTime) from 0 to
// duration, forward or backwards, while it plays, and stops there (complete, or back at start).
// The ...ById calls act on every DOTweenAnimation of this GameObject whose id matches.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";
		public float duration = 1f;
		// What the scene wires to the tween's end: forward to its end, or backwards to its start.
		public UnityEngine.Events.UnityEvent onComplete = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onRewind = new UnityEngine.Events.UnityEvent();

		// The tween's state (internal: no game code reads it; tests and the host may).
		internal float mElapsed;
		internal bool mPlaying;
		internal bool mBackwards;

		void Update()
		{
			if (!mPlaying) return;
			mElapsed += mBackwards ? -Time.deltaTime : Time.deltaTime;
			if (mElapsed >= duration && !mBackwards) { mElapsed = duration; mPlaying = false; onComplete.Invoke(); }
			if (mElapsed <= 0f && mBackwards) { mElapsed = 0f; mPlaying = false; onRewind.Invoke(); }
		}

		// Resumes in the current direction, unless already at that end.
		public void DOPlay()
		{
			mPlaying = mBackwards ? mElapsed > 0f : mElapsed < duration;
		}

		public void DOPlayBackwards()
		{
			mBackwards = true;
			mPlaying = mElapsed > 0f;
		}

		public void DOPause() { mPlaying = false; }

		// From the start, forward, playing. (fromHere is for tweens relative to where the target is.)
		public void DORestart(bool fromHere = false)
		{
			// fromHere is ignored in this stub; DOTween Pro uses it to restart a relative tween
			// from the target's current position.
			mElapsed = 0f;
			mBackwards = false;
			mPlaying = true;
		}

		// Back to the start, paused.
		public void DORewind()
		{
			mElapsed = 0f;
			mBackwards = false;
			mPlaying = false;
		}

		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DOPlay();
		}

		public void DORestartById(string id)
		{
			foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DORestart();
		}
	}
}

// The game only names this namespace (`using DG.Tweening.Plugins.Options;`) and uses nothing in
// it; a namespace reaches another assembly only through a type, hence one of its own, empty.
namespace DG.Tweening.Plugins.Options
{
	internal struct NoOptions { }
}
