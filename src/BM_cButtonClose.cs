/*
 * Close button that plays the click sound and starts the connected window's closeWindow coroutine;
 * with no window connected, a click does nothing, not even the sound.
 */
using UnityEngine;
using System.Collections;

public class BM_cButtonClose : BM_cButtonBase 
{
    public override IEnumerator clickAction()
    {
        if(cConnectedUI != null)
        {
            MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
            StartCoroutine(cConnectedUI.closeWindow());
        }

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
