/*
 * Flies a gem to a target position over _MoveTime seconds, eased by _MoveCurve. It then reports
 * its id through the callback and destroys its parent object.
 */
using UnityEngine;
using System;
using System.Collections;

public class UI_FlyGem : MonoBehaviour
{
    public AnimationCurve _HeightCurve;
    public AnimationCurve _PopCurve;
    public AnimationCurve _MoveCurve;
    public Vector3 _RangeMin;
    public Vector3 _RangeMax;

    private int _ID = 0;
    public void Open(Vector3 targetPos, Action<int> callBack, int id)
    {
        _ID = id;
        StartCoroutine(ProcessPop(targetPos, callBack));
    }

    public float _PopTime = 0.5f;
    public float _MoveTime = 0.25f;
    public float _MoveRandom = 1f;

    IEnumerator ProcessPop(Vector3 targetPos, Action<int> callBack)
    {
        Vector3 startPos = Vector3.zero;

        float fTime = 0f;

        startPos = transform.position;

        while (fTime < _MoveTime)
        {
            fTime += Time.deltaTime;
            // The curve remaps linear time. Mathf.Lerp clamps its factor to 0..1, so curve values
            // outside that range pin the gem at the start or the target.
            float fRatio = _MoveCurve.Evaluate((fTime / _MoveTime));
            Vector3 curPos;
            curPos.x = Mathf.Lerp(startPos.x, targetPos.x, fRatio);
            curPos.y = Mathf.Lerp(startPos.y, targetPos.y, fRatio);
            // Z is forced to 0 during the flight, but the final snap uses targetPos's own z.
            curPos.z = 0f;

            transform.position = curPos;
            yield return null;
        }

        transform.position = targetPos;
        // The callback runs while the gem still exists. The parent is then destroyed, not just
        // this object, so everything under that parent goes too.
        callBack.Invoke(_ID);
        Destroy(transform.parent.gameObject);
    }
}
