using UnityEngine;

/// <summary>
/// 젤리 깨지는 이펙트
/// </summary>
public class BlockBreakItem : MonoBehaviour
{
    public static Arr.ObjectPool<BlockBreakItem> _POOL;

    public static void CreatePool()
    {
        throw new System.NotImplementedException();
    }

    public void Open(int iElementIndex)
    {
        throw new System.NotImplementedException();
    }
}
