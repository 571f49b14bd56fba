/*
 * A timer polled through Update that adds Time.deltaTime, clamps to fTime once past it, and then
 * reports BM_Finished.
 */
using UnityEngine;

public class BM_cTimeCall {

	public float fTime;
	float fCurTime;
	public BM_cTimeCall(float fTime)
	{
		this.fTime = fTime;
	}

	public bool BM_Finished
	{
		get { return fCurTime == fTime; }
	}

	public void Update()
	{
		if( BM_Finished == true)
			return;

		if( fCurTime > fTime )
		{
			fCurTime = fTime;
		}
		else
		{
			fCurTime += Time.deltaTime;
		}
	}
}
