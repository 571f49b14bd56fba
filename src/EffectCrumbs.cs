using UnityEngine;

/// <summary>
/// 쿠키 부스러기 이펙트
/// </summary>
public class EffectCrumbs : MonoBehaviour
{
    public static Arr.ObjectPool<EffectCrumbs> _POOL;

    public static void CreatePool()
    {
        throw new System.NotImplementedException();
    }

    public void Open(int iColor)
    {
        throw new System.NotImplementedException();
    }
}
