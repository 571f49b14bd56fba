using UnityEngine;

/// <summary>
/// 오브젝트 풀 (쿠키, 이펙트, 맵 외곽선)
/// </summary>
public class ObjectPooling
{
    public void OPool_Create(GameObject goPrefab, Transform trParent, string strName, int iCount)
    {
        throw new System.NotImplementedException();
    }

    public GameObject OPool_NewItem()
    {
        throw new System.NotImplementedException();
    }

    public void OPool_RemoveItem(GameObject goItem)
    {
        throw new System.NotImplementedException();
    }

    public void OPool_RemoveCookieItem(GameObject goItem)
    {
        throw new System.NotImplementedException();
    }

    public void OPool_ClearItem()
    {
        throw new System.NotImplementedException();
    }
}
