/*
 * A gem-purchase popup for two in-game items. Awake reads the bundle sizes from shop data and
 * hooks the back button to BtnClose. Init prices the item, fills the labels, sets bPlayGame false
 * and registers the box on the app controller. BtnBuyItem either opens the shop when gems are
 * short, or spends gems, adds three items, saves and closes. SetItemData credits a shop bundle
 * chosen by m_iUiBuyIdx. BtnClose restores the in-game UI, clears the registration and fades the
 * box out before deactivating it.
 */
using UnityEngine;
using System.Collections;

public class BM_cItemBuyBox : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by the item code passed to Init, so the order must follow BM_eItemCode; a
    /// code past the ninth entry throws.
    /// </summary>
    private readonly string[] ITEM_SPRITE_NAMES = { // sprite name of item image matched with BM_eItemCode
        "UI_Ingame_Item_Buy_Fork",      // eHORIZONTAL_AND_VERTICAL
        "UI_Ingame_Item_Buy_Whistle",   // eHORIZONTAL_OR_VERTICAL
        "UI_Ingame_Item_Buy_Watch",     // eADD_5_MOVE
        string.Empty,                   // eADD_GOAL
        string.Empty,                   // eADD_COOKIE
        "UI_PVP_Shop_Item_05",          // eADD_POINT
        "UI_Ingame_Item_Buy_Key",       // eOPEN_RIBBON
        "UI_Ingame_Item_Buy_Key",       // eOPEN_RIBBON_BOX
        "UI_Ingame_Item_Buy_Shuffle"    // eSHUFFLE
    };

    /// <summary>
    /// Last item total written by SetItemData.
    /// </summary>
    private int iCount;
    /// <summary>
    /// Bundle sizes read once in Awake; SetItemData credits them and Init shows them as the item
    /// count.
    /// </summary>
    private int iBuySingleItem;
    private int iBuyCrossItem;

    /// <summary>
    /// Gem price chosen in Init: 1600 for eHORIZONTAL_AND_VERTICAL, 2400 for every other code.
    /// </summary>
    int _NeedGem;

    public int iItemIdx;
    public UILabel lbText;
    public UILabel lbValue;
    public UILabel lbItemCount;
    public UISprite sprItemImg;
	public UILabel lbBuyDesc;

    /// <summary>
    /// Fade on the "Modal" child, played forward in Init and reversed in BtnClose; its duration
    /// also times the deactivation.
    /// </summary>
    private TweenAlpha cTa;
    void Awake()
    {
        // Shop entries 20 and 21 give the single and cross bundle sizes; SetItemData credits these
        // when m_iUiBuyIdx is 21 or 22 respectively.
        iBuySingleItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[20].iTotAmount;
        iBuyCrossItem = MonoSingleton<BM_cAppController>.Instance.m_asShopData[21].iTotAmount;

        cTa = transform.Find("Modal").GetComponent<TweenAlpha>();

        if (GetComponent<BackButtonListener>() != null)
            GetComponent<BackButtonListener>().Open(BtnClose);
    }

    public void Init(int iItemIdx)
    {
        StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(BM_cUI_Ingame._UI_ModeState.ItemInfo_Unshowng, true));
		
        lbBuyDesc.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(49);

        if (iItemIdx == (int)BM_eItemCode.eHORIZONTAL_AND_VERTICAL)
            _NeedGem = 1600;
        else
            _NeedGem = 2400;

        cTa.PlayForward();
        int iItemCount = 0;
        string strDesc = string.Empty;
        // Stays registered while open; BtnClose sets it back to null.
        MonoSingleton<BM_cAppController>.Instance.cItemBuyBox = this;

        sprItemImg.spriteName = ITEM_SPRITE_NAMES[iItemIdx];
        sprItemImg.MakePixelPerfect();

        // eHORIZONTAL_OR_VERTICAL gets language string 33 and the cross bundle size; every other
        // code, eHORIZONTAL_AND_VERTICAL included, falls to string 31 and the single bundle size.
        switch ((BM_eItemCode)iItemIdx)
        {
            case BM_eItemCode.eHORIZONTAL_OR_VERTICAL:
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                lbValue.text = _NeedGem.ToString();
                strDesc = MonoSingleton<BM_cAppController>.Instance.GetLangString(33);
                iItemCount = iBuyCrossItem;
                break;
            case BM_eItemCode.eHORIZONTAL_AND_VERTICAL:
            default:
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = false;
                lbValue.text = _NeedGem.ToString();
                strDesc = MonoSingleton<BM_cAppController>.Instance.GetLangString(31);
                iItemCount = iBuySingleItem;
                break;
        }

        // The count label appears only for bundles above one, e.g. a bundle of 3 shows
        // StrbString("*", 3); a bundle of 0 or 1 hides it.
        if (iItemCount > 1)
        {
            lbItemCount.enabled = true;
            lbItemCount.text = MonoSingleton<BM_cAppController>.Instance.StrbString("*", iItemCount);
        }
        else
        {
            lbItemCount.enabled = false;
        }

        lbText.text = strDesc;
        this.iItemIdx = iItemIdx;
        sprItemImg.spriteName = ITEM_SPRITE_NAMES[iItemIdx];
    }

    public void BtnBuyItem()
    {
        // With 2000 gems and a 2400 price the shop opens instead, nothing is spent and the box
        // stays open.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem < _NeedGem)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenShop(this.gameObject);
        }
        else
        {
            // E.g. 3000 gems minus the 1600 price leaves 1400.
            MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem - _NeedGem);

            // A direct buy always adds three items, not the shop bundle size; slot 0 shows single
            // items and slot 1 cross items.
            if (iItemIdx == (int)BM_eItemCode.eHORIZONTAL_AND_VERTICAL)
            {
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem += 3;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem);
            }
            else
            {
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem += 3;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem);
            }

            // Saved only after both the gem and item changes are applied, then play resumes and
            // the box closes.
            MonoSingleton<BM_cAppController>.Instance.SaveFile();
            MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
            BtnClose();
        }
        
    }

    void CheckTouchNetDelay()
    {

    }

    public void SetItemData()
    {
        // 21 credits the single bundle and 22 the cross bundle; any other index credits nothing
        // but still closes the box.
        switch (MonoSingleton<BM_cAppController>.Instance.m_iUiBuyIdx)
        {
            case 21:
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem += iBuySingleItem;
                iCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iSingleItem;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(0, iCount);
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                break;
            case 22:
                MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem += iBuyCrossItem;
                iCount = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iCrossItem;
                MonoSingleton<BM_cUI_Ingame>.Instance.SetItemCount(1, iCount);
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                break;
        }

        BtnClose();
    }
   
    public void BtnClose()
    {
        // Only in "0_InGame" does closing restore the UI mode (PVP_VS in PVP, otherwise
        // Ingame_Idle), set bPlayGame true and clear the popup flag.
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                if (MonoSingleton<BM_cGameController>.Instance._PVPMode)
                    StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(BM_cUI_Ingame._UI_ModeState.PVP_VS, true));
                else
                    StartCoroutine(MonoSingleton<BM_cUI_Ingame>.Instance.BM_SetUIMode(BM_cUI_Ingame._UI_ModeState.Ingame_Idle, true));
                MonoSingleton<BM_cGameController>.Instance.bPlayGame = true;
                MonoSingleton<BM_cUI_Ingame>.Instance.bOpenItemPopup = false;
                break;
            default:
                break;
        }

        MonoSingleton<BM_cAppController>.Instance.cItemBuyBox = null;
        cTa.PlayReverse();
        // Deactivation waits the tween's duration so the reverse fade can finish while visible.
        StartCoroutine(WaitClose(cTa.duration));
    }


    IEnumerator WaitClose(float _duration)
    {
        yield return new WaitForSeconds(_duration);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the button animation only in the in-game scene; other scenes ignore it.
    /// </summary>
    public void PlayBtnAnim(GameObject go)
    {
        switch (MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case "0_InGame":
                MonoSingleton<BM_cUI_Ingame>.Instance.UIButtonAni(go);
                break;
            default:
                break;
        }
    }
}
