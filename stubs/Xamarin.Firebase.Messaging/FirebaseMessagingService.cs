// Stand-in for Xamarin.Firebase.Messaging's FirebaseMessagingService and RemoteMessage: the service a push message (built by a test from its data) is delivered to.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public override IBinder OnBind(Intent intent) => null;

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = new Dictionary<string, string>(data);
        }

        public IDictionary<string, string> Data { get; }
    }
}
