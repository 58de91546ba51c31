// Stand-in for Firebase Cloud Messaging. There is no messaging server: the host plays its part and
// delivers a registration token or a data message to whoever listens.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static void DeliverToken(string token)
        {
            TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token));
        }

        /// <summary>
        /// Each message here carries one data pair, delivered by the host; a real FCM message comes
        /// from the server and may carry many.
        /// </summary>
        public static void DeliverMessage(string key, string value)
        {
            FirebaseMessage message = new FirebaseMessage();
            message.Data[key] = value;
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message));
        }

        internal static void Reset()
        {
            TokenReceived = null;
            MessageReceived = null;
        }
    }
}
