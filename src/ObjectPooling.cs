using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 오브젝트 풀 (쿠키, 이펙트, 맵 외곽선): 미리 만들어 꺼 두고, 켜서 꺼내 쓰고, 꺼서 돌려 놓는다
/// </summary>
public class ObjectPooling
{
    readonly List<GameObject> m_lgoItem = new List<GameObject>();
    Transform m_trParent;

    public void OPool_Create(GameObject goPrefab, Transform trParent, string strName, int iCount)
    {
        m_trParent = trParent;
        for (int i = 0; i < iCount; i++)
        {
            GameObject goItem = (GameObject)Object.Instantiate(goPrefab, trParent);
            goItem.name = strName + i;
            goItem.SetActive(false);
            m_lgoItem.Add(goItem);
        }
    }

    // 꺼져 있는 것 하나를 켜서 준다 (모두 쓰는 중이면 null)
    public GameObject OPool_NewItem()
    {
        for (int i = 0; i < m_lgoItem.Count; i++)
        {
            if (!m_lgoItem[i].activeSelf)
            {
                m_lgoItem[i].SetActive(true);
                return m_lgoItem[i];
            }
        }
        return null;
    }

    public void OPool_RemoveItem(GameObject goItem)
    {
        goItem.SetActive(false);
        goItem.transform.parent = m_trParent;
    }

    // 쿠키는 판(m_acCookie)과 쇼타임 목록에서도 뺀다
    public void OPool_RemoveCookieItem(GameObject goItem)
    {
        MonoSingleton<BM_cGameController>.Instance.BM_CollectDieCookie(goItem.GetComponent<BM_cCookie>());
        MonoSingleton<BM_cGameController>.Instance.BM_CheckShowtimeIdxCookie(goItem);
        MonoSingleton<BM_cGameController>.Instance.BM_CheckDieArrayCookie(goItem);
        OPool_RemoveItem(goItem);
    }

    public void OPool_ClearItem()
    {
        for (int i = 0; i < m_lgoItem.Count; i++)
            OPool_RemoveItem(m_lgoItem[i]);
    }
}
