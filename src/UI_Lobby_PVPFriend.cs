/*
 * Friend-battle card in the lobby carousel. On enable it rewinds its tween and asks BattleManager
 * for the invitation count, storing the result on BattleManager. Each frame Update shows a badge
 * with that count when it is nonzero, hides the badge otherwise, and scales the card by its
 * distance from x = 0. Clicking the card opens the friend list; clicking the badge opens the
 * invitation list.
 */
using UnityEngine;

public class UI_Lobby_PVPFriend : MonoBehaviour
{
    UI_Lobby_PVPDrag _DragObject;

    public float _ScaleMin = 0.7f;
    public float _ScaleDistance = 200f;

    public UILabel _InvitationLabel;

    void Start()
    {
        _DragObject = transform.parent.parent.parent.GetComponent<UI_Lobby_PVPDrag>();
    }

    void Update()
    {
        // Polling every frame lets the badge pick up the asynchronous count whenever it arrives,
        // without extra wiring.
        if (ISingleton<BattleManager>.Instant._InvitationCount == 0)
        {
            _InvitationLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _InvitationLabel.transform.parent.gameObject.SetActive(true);
            _InvitationLabel.text = ISingleton<BattleManager>.Instant._InvitationCount.ToString();
        }

        float fRange = Mathf.Abs(transform.position.x);

        // Same scaling as the PVP card: with the defaults, x = 100 gives 0.85, and 200 or more
        // gives 0.7.
        float scale = Mathf.Lerp(1f, _ScaleMin, fRange / _ScaleDistance);

        Vector3 v3Scale;
        v3Scale.x = scale;
        v3Scale.y = scale;
        v3Scale.z = scale;

        transform.localScale = v3Scale;
    }

    void OnEnable()
    {
        GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();

        ISingleton<BattleManager>.Instant.GetInvitationCount((count) =>
        {
            // The callback only stores the count; Update turns it into badge text.
            ISingleton<BattleManager>.Instant._InvitationCount = count;
        });
    }

    public void ON_END_TWEEN()
    {
        Vector3 v3Pos = Vector3.zero;
        // Parks the card at local x = 450 after its tween, rather than at the origin as the PVP
        // card does.
        v3Pos.x = 450.0f;
        transform.localPosition = v3Pos;
    }

    public void OnClick()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);
        GetComponent<Animation>().Play("Button_Ani");
        ISingleton<BattleManager>.Instant.ShowFriendList();
    }

    public void OnInvitationClick()
    {
        // Plays the press animation on the object two levels above the label, not on the card
        // itself.
        _InvitationLabel.transform.parent.parent.GetComponent<Animation>().Play("Button_Ani");
        ISingleton<BattleManager>.Instant.ShowInvitationList();
    }
}
