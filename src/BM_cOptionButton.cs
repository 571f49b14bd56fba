/*
 * Settings button that plays the click sound, sets the UI controller's current mode to this
 * button's eActivateState (eSETTING, set in Awake), and activates the connected window.
 */
using UnityEngine;
using System.Collections;

public class BM_cOptionButton : BM_cButtonBase 
{
    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
    }

    public override IEnumerator clickAction()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        OpenSettingUI();
        yield return null;
    }

    public void OpenSettingUI()
    {
        MonoSingleton<BM_cUIController>.Instance.eCurrentMode = eActivateState;

        cConnectedUI.gameObject.SetActive(true);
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
