/*
 * Mirrors the geofencing service's geofence list into Android. While the list is non-empty
 * GeofenceForegroundService runs, and each geofence gets a notification tagged by activity id that
 * opens the matching details screen. Both reactive subscriptions made in the constructor live in
 * one CompositeDisposable, so Dispose ends both; it neither stops the service nor cancels
 * notifications already posted.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using DriverApp.Droid.Helpers;
using DriverApp.Droid.Services;
using DriverApp.Helpers;
using DriverApp.Models.Notification;
using DriverApp.PlatformServices;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using DriverApp.Setup;
using DynamicData;
using Application = Android.App.Application;
using Notification = Android.App.Notification;
using System.Reactive.Disposables;

namespace DriverApp.Droid.Services
{
    public class AndroidGeofenceListener : IDisposable
    {
        private readonly CompositeDisposable _disposables;

        private NotificationManager _manager;

        /// <summary>
        /// Fetched lazily from the application context on first use, so the listener needs no
        /// Context of its own.
        /// </summary>
        private NotificationManager Manager => _manager ?? (_manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService));

        public AndroidGeofenceListener(IGeofencingService geofencingService)
        {
            _disposables = new CompositeDisposable();

            // Only changes between empty and non-empty reach the switch: counts 0, 1, 2, 0 start
            // the service at 1, do nothing at 2 and stop it at 0.
            geofencingService.Geofences.CountChanged
                .Select(x => x > 0)
                .DistinctUntilChanged()
                .Subscribe(enabled =>
                {
                    if (enabled)
                    {
                        StartGeofenceProcess();
                    }
                    else
                    {
                        StopGeofenceProcess();
                    }
                })
                .DisposeWith(_disposables);

            // Connect also emits the geofences already present, so they get notifications too; the
            // Subscribe call is what activates the two handlers.
            geofencingService.Geofences.Connect()
                .OnItemAdded(ShowGeofenceNotification)
                .OnItemRemoved(RemoveGeofenceNotification)
                .Subscribe()
                .DisposeWith(_disposables);
        }

        public void Dispose() => _disposables?.Dispose();

        private void ShowGeofenceNotification(Models.Geofence.Geofence geofence)
        {
            // If a notification with the same tag is already showing, this geofence or another
            // with the same activity id is covered, so nothing is posted twice.
            if (TryFindNotificationForGeofence(geofence) != null)
            {
                return;
            }

            // This id is not stored; removal finds it again among the active notifications by tag.
            var notificationId = NotificationIdHelper.GetNextId();

            var tag = GetNotificationTag(geofence);

            PendingIntent resultPendingIntent;

            // IM geofences open the IM details by activity id, and the others open the regular
            // details with order id and job activity type.
            if (geofence.IsIm)
            {
                // The notification id doubles as the request code; UpdateCurrent refreshes the
                // extras of any matching pending intent.
                resultPendingIntent = PendingIntent.GetActivity(Application.Context, notificationId,
                    IntentHelper.TryCreateIntentForAction(Application.Context, new OpenImDetails(geofence.ActivityId)),
                    PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                
            }
            else
            {
                resultPendingIntent = PendingIntent.GetActivity(Application.Context, notificationId,
                    IntentHelper.TryCreateIntentForAction(Application.Context,
                        new OpenDetails(geofence.ActivityId, geofence.OrderId, geofence.JobActivityType)),
                    PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            }

            var builder = new NotificationCompat.Builder(Application.Context, "GeofenceForegroundService_channel_AO")
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentText(geofence.NotificationText)
                .SetContentTitle(AppResource.notification_enroute)
                .SetPriority(NotificationCompat.PriorityHigh)
                .SetTicker(geofence.NotificationText)
                .SetGroup("nl.zalrizo.driverapp.GEOFENCES")
                .SetContentIntent(resultPendingIntent);

            Manager.Notify(tag, notificationId, builder.Build());
        }

        private static string GetNotificationTag(Models.Geofence.Geofence geofence) => $"nl.zalrizo.driverapp.geofence/{geofence.ActivityId}";

        private void RemoveGeofenceNotification(Models.Geofence.Geofence geofence)
        {
            var notification = TryFindNotificationForGeofence(geofence);
            if (notification != null)
            {
                Manager.Cancel(notification.Tag, notification.Id);
            }
        }

        private global::Android.Service.Notification.StatusBarNotification TryFindNotificationForGeofence(Models.Geofence.Geofence geofence)
        {
            // Only notifications still showing are found. One the user has swiped away counts as
            // absent, so a later add of that geofence posts it again.
            global::Android.Service.Notification.StatusBarNotification[] activeNotifications = Manager.GetActiveNotifications();
            if (activeNotifications == null)
            {
                return null;
            }

            var tag = GetNotificationTag(geofence);

            return activeNotifications.FirstOrDefault(x => x.Tag == tag);
        }

        private void StopGeofenceProcess()
        {
            var intent = new Intent(Application.Context, typeof(Services.GeofenceForegroundService));

            Application.Context.StopService(intent);
        }

        private void StartGeofenceProcess()
        {
            var intent = new Intent(Application.Context, typeof(Services.GeofenceForegroundService));

            // StartForegroundService obliges the service to call StartForeground soon after;
            // GeofenceForegroundService does this in OnStartCommand.
            Application.Context.StartForegroundService(intent);
        }
    }
}
