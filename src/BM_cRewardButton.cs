/*
 * Button that shows a rewarded ad through AdMobManager and grants 200 gems when the reward
 * callback reports success. While the button is enabled, OnLoaded is the manager's load listener.
 * With no ad loaded, the background turns grey and the lock effect is hidden. OnDisable clears the
 * listener.
 */
using UnityEngine;
using System.Collections;

public class BM_cRewardButton : BM_cButtonBase 
{
    public int iItemIndex = 0;
    public UISprite _Background;
    public GameObject _LockEffect;

    public override IEnumerator clickAction()
    {
        // ShowReward returning false means no ad could be shown; the user then gets a message box
        // with language string 91.
        if (!MonoSingleton<AdMobManager>.Instance.ShowReward(OnRewarded))
        {
            Debug.Log("광고가 준비되있지 않다.");
            MonoSingleton<BM_cAppController>.Instance.OpenMsgBox(string.Empty, MonoSingleton<BM_cAppController>.Instance.GetLangString(91), BM_eMsgboxType.eMSG_OK, null, null);
        }
        yield return null;
    }

    void OnEnable()
    {
        // Assignment replaces any listener another object set, rather than adding to it.
        MonoSingleton<AdMobManager>.Instance._OnLoadedRewardListener = OnLoaded;
        _Background.color = MonoSingleton<AdMobManager>.Instance._RewardLoaded == false ? Color.gray : Color.white;
        _LockEffect.SetActive(MonoSingleton<AdMobManager>.Instance._RewardLoaded);
    }

    void OnDisable()
    {
        MonoSingleton<AdMobManager>.Instance._OnLoadedRewardListener = null;
    }

    public void OnLoaded(bool _load)
    {
        _Background.color = _load == false ? Color.gray : Color.white;
        _LockEffect.SetActive(_load);
    }

    public void OnRewarded(bool _success)
    {
        if (!_success) return;
        // Passes the current count plus 200, e.g. 350 gems become 550.
        MonoSingleton<BM_cAppController>.Instance.BM_SetUserGem(MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem + 200);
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
