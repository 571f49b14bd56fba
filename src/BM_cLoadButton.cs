/*
 * Settings-window button that asks the google component to load, through its Load method. Until
 * google's bLogin flag is true, the button cannot be clicked and its sprites are grey. CheckLogin
 * polls the flag every frame and then re-enables the collider and whitens the sprites.
 */
using UnityEngine;
using System.Collections;

public class BM_cLoadButton : BM_cButtonBase 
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
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        // With no google object in the scene, the click only plays the sound.
        if (FindObjectOfType<google>() != null)
        {
            FindObjectOfType<google>().Load();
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
