/*
 * Settings-window button that asks the google component to save, through its Save method. When it
 * wakes before google's bLogin is true, the collider is off and the child sprites are grey.
 * CheckLogin waits a frame at a time for the login and then turns the collider and the white
 * colour back on.
 */
using UnityEngine;
using System.Collections;

public class BM_cSaveButton : BM_cButtonBase 
{  
    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
        if (!MonoSingleton<google>.Instance.bLogin)
        {
            GetComponent<BoxCollider>().enabled = false;
            foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
            {
                sprite.color = Color.gray;
            }
            StartCoroutine(CheckLogin());
        }
    }

    IEnumerator CheckLogin()
    {
        while (!MonoSingleton<google>.Instance.bLogin)
            yield return null;

        GetComponent<BoxCollider>().enabled = true;
        foreach (UISprite sprite in GetComponentsInChildren<UISprite>())
        {
            sprite.color = Color.white;
        }
    }

    public override IEnumerator clickAction()
    {
        Debug.Log("save1");
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        // A scene without a google object skips the save; only the sound plays.
        if (FindObjectOfType<google>() != null)
        {
            FindObjectOfType<google>().Save();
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
