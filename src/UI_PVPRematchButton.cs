/*
 * Shows one player's rematch state. Open sets the normal sprite and label. StartWait cycles dots
 * until SetReady clears _CheckWait; SetReady then sets the ready label and sprite and restores the
 * player's GemCount to 50. ON_TWEEN_END hides the button after its tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_PVPRematchButton : MonoBehaviour
{
    public string _NormalSprite;
    public string _ReadySprite;

    public UISprite _Sprite;
    public UILabel _Label;

    BattleManager.PlayerInfo _Info;

    bool _CheckWait;

    private string[] WaitTable = new string[] { "..", "...", "....", "....." };

    public void Open(BattleManager.PlayerInfo info)
    {
        _Info = info;
        _Label.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(81);
        _Sprite.spriteName = _NormalSprite;
    }

    public void StartWait()
    {
        _CheckWait = true;
        StartCoroutine(ProcessWait());
    }

    public void SetReady()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        GetComponent<Animation>().Play("Button_Ani");

        _CheckWait = false;
        _Label.text = MonoSingleton<BM_cAppController>.Instance.GetLangString(82);

        _Sprite.spriteName = _ReadySprite;

        _Info.GemCount = 50;
    }

    /// <summary>
    /// Advances one dot step every 0.2 seconds and wraps after the fourth step. When the loop ends,
    /// it plays the button animation.
    /// </summary>
    IEnumerator ProcessWait()
    {
        int nIndex = 0;
        _Label.text = WaitTable[nIndex];

        float fTime = 0;
        while (_CheckWait)
        {
            fTime += Time.deltaTime;
            if (fTime > 0.2f)
            {
                fTime = 0;
                nIndex++;
                if (nIndex == WaitTable.Length) nIndex = 0;
                _Label.text = WaitTable[nIndex];
            }

            yield return null;
        }

        GetComponent<Animation>().Play("Button_Ani");
    }

    public void ON_TWEEN_END()
    {
        gameObject.SetActive(false);
    }
}
