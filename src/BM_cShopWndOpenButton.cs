/*
 * Lobby button that opens the shop and shows the player's gem count. When the stored gem total
 * changes, the label rolls from the old value to the new one over two seconds. In the lobby scene,
 * Start links the button to the shop UI and seeds both the label and the cached count. Update
 * compares that cache with user info each frame and starts the counting coroutine on any
 * difference.
 */
using UnityEngine;
using System.Collections;

public class BM_cShopWndOpenButton : BM_cButtonBase {

	public int iItemIndex;

    public UILabel _CashLabel;
    private int _CurGem;

    void Awake () {

        // Sets the button's window mode in Awake, so it is in place before Start and any click.
        eActivateState	= BM_eWindowMode.eSHOP;

    }

    // Use this for initialization
    void Start () {

        switch(MonoSingleton<BM_cAppController>.Instance.strSceneName)
        {
            case("0_Lobby"):
            
            if(MonoSingleton<BM_cUIController>.Instance.cShopUI!=null){
                cConnectedUI = MonoSingleton<BM_cUIController>.Instance.cShopUI;
            }
            break;
        }

        _CashLabel.text = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem.ToString();
        _CurGem = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem;
    }

    void Update()
    {
        if (_CurGem != MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem)
        {
            StartCoroutine(UpdateGem());
        }
    }

    IEnumerator UpdateGem()
    {
        float fTime = 0f;
        float fTimeLength = 2f;

        int gemStart = _CurGem;
        int gemEnd = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem;

        // The cache is updated before the loop, so on later frames Update sees no difference and
        // does not start another coroutine for the same change. A further change during the roll
        // starts a new coroutine from this cached value.
        _CurGem = MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem;
        while (fTime < fTimeLength)
        {
            fTime += Time.deltaTime;
            float fRatio = fTime / fTimeLength;

            // Example: going from 100 to 300 gems, at fRatio 0.5 the label reads 200. The cast
            // truncates fractional values toward zero.
            int nGem = (int)Mathf.Lerp(gemStart, gemEnd, fRatio);
            _CashLabel.text = nGem.ToString();
            yield return null;
        }

        // Sets the exact cached total once the two seconds have passed.
        _CashLabel.text = _CurGem.ToString();
    }

	public override IEnumerator  clickAction(){

        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        MonoSingleton<BM_cAppController>.Instance.OpenShop(gameObject);
        yield return null;
	}

    protected override void pressButton()
    {
        Debug.Log("pressButton");
        base.pressButton();
    }

    protected override void leaveButton()
    {
        base.leaveButton();
    }
}
