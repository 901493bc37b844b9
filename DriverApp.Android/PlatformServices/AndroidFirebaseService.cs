/*
 * Wraps FirebaseMessaging for shared code: it reads the push token as a string, deletes it, or
 * requests it without waiting for the result.
 */
using System.Threading.Tasks;
using Android.Gms.Extensions;
using DriverApp.Extensions;
using DriverApp.PlatformServices;
using Firebase.Messaging;

namespace DriverApp.Droid.PlatformServices
{
    public class AndroidFirebaseService : IPlatformFirebaseService
    {
        public async Task<string> GetTokenString()
        {
            var token = await FirebaseMessaging.Instance.GetToken();
            return token.ToString();
        }

        public Task DeleteInstanceId()
        {
            return FirebaseMessaging.Instance.DeleteToken().AsAsync();
        }

        public void FetchFireBaseToken()
        {
            // The returned token is discarded here; only the request is triggered.
            FirebaseMessaging.Instance.GetToken().AsAsync().Ignore();
        }
    }
}
