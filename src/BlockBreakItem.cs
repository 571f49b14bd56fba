/*
 * A pool built by CreatePool instantiates effect 114 under the controller's trEtc. Open shows the
 * child for one element, and Close hides the item after SHOW_TIME and removes it from the pool.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 젤리 깨지는 이펙트 (Eff_114_BlockBreak): BlockElement 마다 자식 하나
/// </summary>
public class BlockBreakItem : MonoBehaviour
{
    public const float SHOW_TIME = 0.5f;
    /// <summary>
    /// Open expects at least this many children, in BlockElement order.
    /// </summary>
    public const int MAX_ELEMENT = (int)BlockElement.JellySpecial + 1;

    public static Arr.ObjectPool<BlockBreakItem> _POOL;

    public static void CreatePool()
    {
        _POOL = new Arr.ObjectPool<BlockBreakItem>(10, delegate ()
        {
            GameObject go = Instantiate(MonoSingleton<BM_cGameController>.Instance.m_agoIngameEffect[114], MonoSingleton<BM_cGameController>.Instance.trEtc);
            return go.GetComponent<BlockBreakItem>();
        });
    }

    public void Open(int iElementIndex)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < MAX_ELEMENT; i++)
            transform.GetChild(i).gameObject.SetActive(i == iElementIndex);
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(SHOW_TIME);
        gameObject.SetActive(false);
        _POOL.Remove(this);
    }
}
