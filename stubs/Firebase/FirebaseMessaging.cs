// Stand-in for Firebase Cloud Messaging: the events through which the SDK hands the game its registration
// token and the messages it receives. Nothing raises them here (no network); handlers can be added.
using System;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }

    public class FirebaseMessage
    {
        internal FirebaseMessage(string from)
        {
            From = from;
        }

        public string From { get; }
    }
}
