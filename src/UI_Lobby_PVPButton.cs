/*
 * PVP entry card in the lobby carousel. On enable it shows Player0's win and lose counts and
 * rewinds its tween. Each frame it shrinks toward _ScaleMin as its world x moves away from zero. A
 * click opens the shop when the player has fewer than 50 gems; otherwise it asks the drag panel to
 * show the match UI.
 */
using UnityEngine;

public class UI_Lobby_PVPButton : MonoBehaviour
{
    public float _ScaleMin = 0.7f;
    public float _ScaleDistance = 200f;

    UI_Lobby_PVPDrag _DragObject;

    public UILabel _WinLabel;
    public UILabel _LoseLabel;

    void Start()
    {
        // Relies on the hierarchy: the UI_Lobby_PVPDrag must sit exactly three parents above this
        // object.
        _DragObject = transform.parent.parent.parent.GetComponent<UI_Lobby_PVPDrag>();
    }

    void OnEnable()
    {
        _WinLabel.text = ISingleton<BattleManager>.Instant._Player0.WinCount.ToString();
        _LoseLabel.text = ISingleton<BattleManager>.Instant._Player0.LoseCount.ToString();

        GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();
    }

    public void ON_END_TWEEN()
    {
        // Snaps the card back to its local origin once its tween ends.
        transform.localPosition = Vector3.zero;
    }

    void OnClick()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        GetComponent<Animation>().Play("Button_Ani");
        // With exactly 50 gems the player goes to matchmaking; with 49 or fewer the shop opens
        // instead.
        if (MonoSingleton<BM_cAppController>.Instance.sUserInfo.iGem < 50)
        {
            MonoSingleton<BM_cAppController>.Instance.OpenShop(gameObject);
        }
        else
        {
            _DragObject.ShowMatchUI();
        }
    }

    void Update()
    {
        float fRange = Mathf.Abs(transform.position.x);

        // Example: with the defaults, x = 100 gives scale 0.85. At 200 or beyond, the scale stays
        // at 0.7 because Lerp clamps.
        float scale = Mathf.Lerp(1f, _ScaleMin, fRange / _ScaleDistance);

        Vector3 v3Scale;
        v3Scale.x = scale;
        v3Scale.y = scale;
        v3Scale.z = scale;

        transform.localScale = v3Scale;
    }
}
