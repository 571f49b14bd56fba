/*
 * Button that buys the ad-free item through IAPManager. Only when the purchase callback reports
 * success does it set the user's bFreeAD flag, write the save file and hide the button.
 */
using UnityEngine;
using System.Collections;

public class BM_cAdFree : BM_cButtonBase 
{
    public int iItemIndex = 0;
	void Awake()
    {
    }

    void Start()
    {
    }

    public override IEnumerator clickAction()
    {
        // clickAction finishes after one frame without waiting for the purchase; the result
        // arrives later through this callback.
        MonoSingleton<IAPManager>.Instance.Buy(IAPManager.EItemType.ADFree, (_success, _itemid) =>
        {
            if (_success)
            {
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.bFreeAD = true;
                MonoSingleton<BM_cAppController>.Instance.SaveFile();
                gameObject.SetActive(false);
            }
        });            

        yield return null;
    }

    protected override void pressButton()
    {
        base.pressButton();
    }

    protected override void leaveButton()
    {
        base.leaveButton();
    }
}
