/*
 * Shop slot button that animates on press and, when clicked, asks the IAP singleton to buy the
 * item whose enum value is iBuyIdx, then credits gems to the user once the purchase callback
 * reports success.
 */
using UnityEngine;

/// <summary>
/// 상점 아이템 슬롯 버튼
/// </summary>
public class BM_cBtnShopItem : MonoBehaviour
{
	public BM_cShopUI cShopUI;

	public int iBuyIdx, iStoreType;


	//클릭 상태 체크
	private void OnPress(bool bPress)
	{
		// Only the press-down edge animates, since a release passes false; scenes other than the
		// two listed get no animation.
		if (bPress)
		{
			switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
			{
			case "0_Lobby":
				BM_cUIController.UIButtonAniStatic(gameObject);
				break;
			case "0_InGame":
				BM_cUIController.UIButtonAniStatic(gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// 상점 아이템 구매 버튼
	/// </summary>
	private void OnClick()
	{
		MonoSingleton<IAPManager>.Instance.Buy((IAPManager.EItemType)iBuyIdx, delegate (bool _success, string _itemid) {
			UnityEngine.Debug.Log("ItemBuy" + _success + " " + _itemid);
			// On success the returned item id picks the gem grant, added to the current total
			// through BM_SetUserGem; for example, 500 gems and the first id give 1500. An
			// unmatched id or a failed purchase changes nothing.
			if (_success)
			{
				switch (_itemid)
				{
					case "com.norvono.csf.cash0":
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 1000);
						break;
					case "com.norvono.csf.cash1":
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 3300);
						break;
					case "com.norvono.csf.cash2":
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 12000);
						break;
					case "com.norvono.csf.cash3":
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 65000);
						break;
					case "com.norvono.csf.cash4":
						MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 150000);
						break;
				}
			}
		});
	}
}
