// Stand-in for Firebase Invites: sending an invitation finishes at once and names one invitation id,
// numbered from the invitations sent so far. No network.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Invites
{
    public class Invite
    {
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string CallToActionText { get; set; }
        public Uri DeepLinkUrl { get; set; }
    }

    public class SendInviteResult
    {
        internal SendInviteResult(IEnumerable<string> invitationIds)
        {
            InvitationIds = invitationIds;
        }

        public IEnumerable<string> InvitationIds { get; }
    }

    public static class FirebaseInvites
    {
        static int sent;

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            if (invite == null) throw new ArgumentNullException("invite");
            string id = "invitation-" + Interlocked.Increment(ref sent);
            // Done at once and never fails; Firebase Invites sends over the network.
            return Task.FromResult(new SendInviteResult(new string[] { id }));
        }
    }
}
