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

    // 상품 아이디: com.norvono.csf.cash0..4, com.norvono.csf.adfree. 스토어가 callback(결제 여부, 상품 아이디) 으로 답한다
    public void Buy(EItemType eItem, Action<bool, string> callback)
    {
        Store.StoreService.Purchase("com.norvono.csf." + eItem.ToString().ToLower(), callback);
    }
}
