/*
 * Firebase messaging entry point: the MESSAGING_EVENT intent filter routes incoming messages here,
 * and each message's data is shown through a fresh AndroidFireBaseNotificationService. Token
 * refreshes are passed on to the authentication service.
 */
using Android.App;
using Android.Util;
using DriverApp.Extensions;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using DriverApp.Setup;
using Firebase.Messaging;
using Application = Android.App.Application;

namespace DriverApp.Droid.Services
{
    [Service(Name = "nl.zalrizo.driverapp.DriverAppFireBaseService", Exported = false,
        Permission = "android.permission.BIND_JOB_SERVICE",
        ForegroundServiceType = global::Android.Content.PM.ForegroundService.TypeDataSync)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class DriverAppFirebaseService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // Only message.Data is used; any notification block in the message is not read here.
            SendNotifications(message);
        }

        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);

            DriverApp.Services.IAuthenticationService authenticationService = DependencyInjectionService.Get<DriverApp.Services.IAuthenticationService>();
            Log.Info("DriverAppFirebaseInstanceIdService", "Refreshed token");
            // Registering the new token is not awaited, so OnNewToken returns at once.
            authenticationService.AddOrUpdateFireBaseToken(token).Ignore();
        }

        private void SendNotifications(RemoteMessage message)
        {
            var notificationHandler = new AndroidFireBaseNotificationService(this);
            notificationHandler.ShowNotification(message.Data);
        }
    }
}
