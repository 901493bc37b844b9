// Stand-in for Xamarin.Firebase.Messaging's FirebaseMessaging: the device's push token (settable in Token; unset, the device makes its own, anew after DeleteToken).
using System;
using Android.Gms.Tasks;

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public string Token { get; set; }

        public Task GetToken()
        {
            Token ??= Guid.NewGuid().ToString("N");
            return new Task(System.Threading.Tasks.Task.FromResult<Java.Lang.Object>(new Java.Lang.String(Token)));
        }

        public Task DeleteToken()
        {
            Token = null;
            return new Task(System.Threading.Tasks.Task.FromResult<Java.Lang.Object>(null));
        }
    }
}
