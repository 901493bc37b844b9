/*
 * Foreground service that keeps the app running in location mode while geofences exist;
 * AndroidGeofenceListener starts and stops it. OnStartCommand posts the ongoing low-priority
 * notification on the instance's first start only, and OnDestroy removes it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using DriverApp.Resources.Localization;
using Application = Android.App.Application;
using Notification = Android.App.Notification;
using NotificationVisibility = AndroidX.Core.App.NotificationCompat;

namespace DriverApp.Droid.Services
{
    [Service(Name = "nl.zalrizo.driverapp.GeofenceForegroundService", ForegroundServiceType = ForegroundService.TypeLocation, Exported = false, Enabled = true)]
    public class GeofenceForegroundService : Android.App.Service
    {
        private const int GEOFENCE_NOTIFICATION_ID = 20190111;

        /// <summary>
        /// Stops the foreground notification from being posted again when more start commands reach
        /// the running instance.
        /// </summary>
        private bool _isStarted;

        public override void OnDestroy()
        {
            base.OnDestroy();
            StopForeground(StopForegroundFlags.Remove);
            StopSelf();
            _isStarted = false;
        }

        /// <summary>
        /// Returning null means the service cannot be bound and can only be started.
        /// </summary>
        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (!_isStarted)
            {
                var builder = new NotificationCompat.Builder(this, "GeofenceForegroundService_foreground_channel_AO")
                    .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                    .SetContentText(AppResource.notification_geofencing_active)
                    .SetContentTitle(AppResource.notification_enroute)
                    .SetOngoing(true)
                    .SetPriority(NotificationCompat.PriorityLow);

                Notification notification = builder.Build();
                StartForeground(GEOFENCE_NOTIFICATION_ID, notification);

                _isStarted = true;
            }
            // Sticky asks the system to recreate the service after it is killed; a recreated
            // instance starts with _isStarted false and posts the notification again.
            return StartCommandResult.Sticky;
        }
    }
}
