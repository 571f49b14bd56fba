using UnityEngine;
using System;

/// <summary>
/// 인앱 결제
/// </summary>
public class IAPManager : MonoSingleton<IAPManager>
{
    public enum EItemType
    {
        Cash0,
        Cash1,
        Cash2,
        Cash3,
        Cash4,
        ADFree
    }

    public void Buy(EItemType eItem, Action<bool, string> callback)
    {
        throw new System.NotImplementedException();
    }
}
