/*
 * Settings-window button that plays the click sound and sends an app invitation through Firebase
 * Invites. The title, message and call-to-action text come from the app controller's language
 * strings. The outcome is only written to the log: a cancel, an error with its exception, or each
 * invitation id on success.
 */
using UnityEngine;
using System.Collections;
using Firebase.Invites;

public class BM_cGooglePlusShare : BM_cButtonBase 
{
    void Awake()
    {
        eActivateState = BM_eWindowMode.eSETTING;
    }

    public override IEnumerator clickAction()
    {
        MonoSingleton<BM_cAppController>.Instance.BM_PlaySoundEf((int)BM_eSFXkind.eBUTTON);

        SendInvite();

        yield return null;
    }
	
	public void SendInvite()
	{
		Debug.Log("Sending an invitation...");
		
		var invite = new Invite();
		  // Language string indexes 64, 62 and 63 fill the title, message and call-to-action.
		  invite.TitleText = MonoSingleton<BM_cAppController>.Instance.GetLangString(64);
		  invite.MessageText = MonoSingleton<BM_cAppController>.Instance.GetLangString(62);
		  invite.CallToActionText = MonoSingleton<BM_cAppController>.Instance.GetLangString(63);
		  invite.DeepLinkUrl = new System.Uri("https://play.google.com/apps/testing/com.example.app");
		FirebaseInvites
		  .SendInviteAsync(invite)
			.ContinueWith(sendTask => {
				if (sendTask.IsCanceled) {
				  Debug.Log("Invitation canceled.");
				} else if (sendTask.IsFaulted) {
				  Debug.Log("Invitation encountered an error:");
				  Debug.Log(sendTask.Exception.ToString());
				} else if (sendTask.IsCompleted) {
				  foreach (string invitationId in sendTask.Result.InvitationIds) {
					Debug.Log("SendInvite: Invite code: " + invitationId);
				  }
				}
			});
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
