/*
 * Animates one damage number over _PlayTime seconds. The label drifts sideways to a random offset,
 * rises along _Curve scaled by _Height and fades along _AlphaCurve. At the end it deactivates and
 * hands itself back to UI_Damage's pool.
 */
using UnityEngine;
using System.Collections;

public class UI_DamageItem : MonoBehaviour
{
    public UILabel _Label;

    public AnimationCurve _Curve;
    public AnimationCurve _AlphaCurve;
    public float _PlayTime = 2f;
    public float _MaxRangeX = 100f;
    public float _Height = 500f;

    public void Show(int _damage, Vector3 _pos)
    {
        gameObject.SetActive(true);
        _Label.text = _damage.ToString();
        StartCoroutine(Process(_pos));
    }

    IEnumerator Process(Vector3 _pos)
    {
        float fTime = 0f;

        // Example: with _MaxRangeX at 100, the offset lies between -100 and 100, and at half time
        // the label is halfway there.
        float fRangeX = Random.Range(-_MaxRangeX, _MaxRangeX);

        while (fTime < _PlayTime)
        {
            fTime += Time.deltaTime;

            float fRatio = fTime / _PlayTime;

            Vector3 v3Pos;
            v3Pos.x = Mathf.Lerp(0f, fRangeX, fRatio);
            v3Pos.y = _Height * _Curve.Evaluate(fRatio);
            v3Pos.z = 0f;

            transform.localPosition = _pos + v3Pos;

            Color rColor = _Label.color;
            // The curve gives how much has faded, so a curve value of 0 is fully opaque and 1 is
            // fully transparent.
            rColor.a = 1f - _AlphaCurve.Evaluate(fRatio);
            _Label.color = rColor;

            yield return null;
        }

        gameObject.SetActive(false);
        UI_Damage._POOL.Remove(this);
    }
}
