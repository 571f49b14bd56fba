/*
 * Moves a Transform's localPosition in a straight line toward a fixed target at constant speed,
 * one step per call to Update, which the owner must call each frame. The start is read from
 * localPosition at construction. BM_Finished turns true once the target is reached exactly or the
 * Transform is destroyed.
 */
using UnityEngine;

public class BM_cTweener
{
	private Transform trTarget;
	private Vector3 v3Start;
	private Vector3 v3Finish;
	private Vector3 v3Direction;
	private float fSpeed;
	public float fCurrentSpeed;
	public bool bIsLocal;
	private BM_cTweener(Transform trTarget, Vector3 v3Start, Vector3 v3Finish, float fSpeed)
	{
		this.trTarget = trTarget;
		this.v3Start = v3Start;
		this.v3Finish = v3Finish;
		this.v3Direction = (v3Finish - v3Start).normalized;
		this.fSpeed = fSpeed;
		this.fCurrentSpeed = fSpeed;
	}
	public BM_cTweener(Transform trTarget, Vector3 v3Finish, float fSpeed) : this(trTarget, trTarget.localPosition, v3Finish, fSpeed)
	{
	}
	public bool BM_Finished
	{
		get
		{
			return this.trTarget == null || this.trTarget.localPosition == this.v3Finish;
		}
	}
	public void Update()
	{
		if (this.BM_Finished)
		{
			return;
		}
		// Distance per frame: for example, fSpeed 1 at 60 fps gives 1 * (1/60) * 20 ≈ 0.333 units.
		float fStep = this.fSpeed * Time.deltaTime * 20f;
		// When the remaining distance is within one step, the Transform snaps onto v3Finish
		// instead of overshooting. This makes the exact equality in BM_Finished come true.
		if ((this.v3Finish - this.trTarget.localPosition).magnitude <= fStep)
		{
			this.trTarget.localPosition = this.v3Finish;
		}
		else
		{
			this.trTarget.localPosition += this.v3Direction * fStep;
		}
		this.fCurrentSpeed = this.fSpeed;
	}
}
