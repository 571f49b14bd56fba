/*
 * One entry of a BM_ImagePopup list. Start finds the parent popup and records this entry's
 * position in its lGoItems list. A click is ignored while a message box or heart-buy box is open.
 * Otherwise ClickAction is attached to the popup's OnClickItem only for the OnItemClick call, so
 * the popup reaches this entry's handler.
 */
using UnityEngine;

public class BM_cPopupListButton : MonoBehaviour 
{
    private BM_ImagePopup cPopup;

    public int iPopupListNumber;
    public int iListNumber;

    void OnClick()
    {
        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
            return;
        else if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
            return;

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        cPopup.OnClickItem += new ClickPopupItem(ClickAction);
        cPopup.OnItemClick();
        // Removing with a new delegate works because delegates with the same target and method
        // compare equal.
        cPopup.OnClickItem -= new ClickPopupItem(ClickAction);
    }
    void Start () 
    {
        cPopup = transform.parent.GetComponent<BM_ImagePopup>();
        // IndexOf gives -1 when this object is not in the list.
        iListNumber = cPopup.lGoItems.IndexOf(gameObject);
	}

    public void ClickAction()
    {
        if (MonoSingleton<BM_cAppController>.Instance.bOpenMsgBox)
            return;
        else if (MonoSingleton<BM_cAppController>.Instance.bOpenHeartBuyBox)
            return;

        cPopup.iButtonValue = iListNumber;

        // Copies this entry's SortText sprite into the popup's CondText to show the choice.
        cPopup.goViewState.transform.Find("CondText").GetComponent<UISprite>().spriteName = transform.Find("SortText").GetComponent<UISprite>().spriteName;
    }
}
