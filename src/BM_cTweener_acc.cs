/*
 * Moves a Transform's localPosition toward a fixed target with rising speed, one step per call to
 * Update. Each step travels (fSpeed + fSumAccSpeed) * deltaTime * 20. Acceleration builds up in
 * fSumAccSpeed until a step exceeds fMaxSpeed; after that the speed is held at fMaxSpeed and
 * acceleration is zeroed. BM_Finished is a plain field set only when the final step snaps onto the
 * target. A destroyed target makes Update a no-op without finishing.
 */
using UnityEngine;

public class BM_cTweener_acc
{
	private Transform trTarget;
	private Vector3 v3Start;
	private Vector3 v3Finish;
	private Vector3 v3Direction;
	private float fSpeed;
	private float fMaxSpeed;
	public float fCurrentSpeed;
	public float fAccSpeed;
	public float fLeftDist;
	public float fSumAccSpeed;
	public float fCkLeftDist;
	public bool bIsLocal;
	public bool BM_Finished;
	private BM_cTweener_acc(Transform trTarget, Vector3 v3Start, Vector3 v3Finish, float fSpeed, float fAccSpeed, float fSumAccSpeed, float fMaxSpeed, float fCkLeftDist)
	{
		this.trTarget = trTarget;
		this.v3Start = v3Start;
		this.v3Finish = v3Finish;
		this.v3Direction = (v3Finish - v3Start).normalized;
		this.fSpeed = fSpeed;
		this.fAccSpeed = fAccSpeed;
		this.fSumAccSpeed = fSumAccSpeed;
		this.fCurrentSpeed = fSpeed;
		this.fMaxSpeed = fMaxSpeed;
		this.fCkLeftDist = fCkLeftDist;
		this.BM_Finished = false;
	}
	public BM_cTweener_acc(Transform trTarget, Vector3 v3Finish, float fSpeed, float fAccSpeed, float fSumAccSpeed, float fMaxSpeed, float fCkLeftDist) : this(trTarget, trTarget.localPosition, v3Finish, fSpeed, fAccSpeed, fSumAccSpeed, fMaxSpeed, fCkLeftDist)
	{
	}
	public void Update()
	{
		if (this.BM_Finished)
		{
			return;
		}
		if (this.trTarget == null)
		{
			return;
		}
		// Example: fSpeed 1, fSumAccSpeed 0 and 60 fps give a step of 0.333. With fMaxSpeed 0.5
		// that is under the cap, so acceleration keeps growing.
		float fStep = (this.fSpeed + this.fSumAccSpeed) * Time.deltaTime * 20f;
		if ((this.v3Finish - this.trTarget.localPosition).magnitude <= fStep)
		{
			this.trTarget.localPosition = this.v3Finish;
			if (fStep > this.fMaxSpeed)
			{
				this.fSpeed = this.fMaxSpeed;
				this.fSumAccSpeed = 0f;
				this.fAccSpeed = 0f;
			}
			else
			{
				// On the final step the sum grows by the raw fAccSpeed, without the 30 * deltaTime
				// scaling used mid-flight.
				this.fSumAccSpeed += this.fAccSpeed;
			}
			this.fCurrentSpeed = this.fSpeed;
			this.BM_Finished = true;
			return;
		}
		this.trTarget.localPosition += this.v3Direction * fStep;
		// The step distance, not the speed itself, is compared with fMaxSpeed. Once it is
		// exceeded, later steps use fSpeed = fMaxSpeed with no added acceleration.
		if (fStep > this.fMaxSpeed)
		{
			this.fSpeed = this.fMaxSpeed;
			this.fSumAccSpeed = 0f;
			this.fAccSpeed = 0f;
		}
		else
		{
			this.fSumAccSpeed += this.fAccSpeed * 30f * Time.deltaTime;
		}
		this.fCurrentSpeed = this.fSpeed;
	}
}
