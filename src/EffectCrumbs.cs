/*
 * Shows a crumb effect in one cookie color for SHOW_TIME seconds, then hides it and gives it back
 * to _POOL. CreatePool must run first: it prebuilds ten inactive copies of effect prefab 115 under
 * trEtc, and Close pushes into that pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 쿠키 부스러기 이펙트 (Eff_115_Crumbs): 색마다 자식 하나
/// </summary>
public class EffectCrumbs : MonoBehaviour
{
    public const float SHOW_TIME = 0.5f;

    public static Arr.ObjectPool<EffectCrumbs> _POOL;

    public static void CreatePool()
    {
        _POOL = new Arr.ObjectPool<EffectCrumbs>(10, delegate ()
        {
            GameObject go = Instantiate(MonoSingleton<BM_cGameController>.Instance.m_agoIngameEffect[115], MonoSingleton<BM_cGameController>.Instance.trEtc);
            return go.GetComponent<EffectCrumbs>();
        });
    }

    public void Open(int iColor)
    {
        gameObject.SetActive(true);
        // Only the child at index iColor stays active, so the prefab needs at least
        // m_iCookieColorCnt children.
        for (int i = 0; i < MonoSingleton<BM_cGameController>.Instance.m_iCookieColorCnt; i++)
            transform.GetChild(i).gameObject.SetActive(i == iColor);
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(SHOW_TIME);
        gameObject.SetActive(false);
        _POOL.Remove(this);
    }
}
