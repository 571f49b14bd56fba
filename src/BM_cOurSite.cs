/*
 * Settings-window button that plays the click sound and opens a Play Store developer page through
 * Application.OpenURL, which passes the link to the platform.
 */
using UnityEngine;
using System.Collections;

public class BM_cOurSite : BM_cButtonBase 
{
    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
    }

    public override IEnumerator clickAction()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");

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
