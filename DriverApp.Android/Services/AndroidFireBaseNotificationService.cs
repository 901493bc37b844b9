/*
 * Turns a Firebase data message into a system notification, then forwards the parsed object to the
 * shared INotificationNotifier. ShowNotification converts the data dictionary into a typed
 * notification object, and a type switch picks the matching ShowFireBaseNotification overload.
 * Each overload builds its title from localized resources, wraps the tap action in a PendingIntent
 * through IntentHelper, and posts the result under an id from NotificationIdHelper. Both
 * night-mode kinds go through CreateNightModeNotification, which uses one fixed request code and
 * the priority channel.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Media;
using Android.App;
using Android.Net;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using DriverApp.Droid.Helpers;
using DriverApp.Helpers;
using DriverApp.Models.Notification;
using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using DriverApp.Setup;
using  Application = Android.App.Application;
using Notification = Android.App.Notification;
using Uri = Android.Net.Uri;

namespace DriverApp.Droid.Services
{
    /// <summary>
    /// Wraps the context it is given, which is the Firebase messaging service, so that system
    /// services and the notification builders resolve against it.
    /// </summary>
    internal class AndroidFireBaseNotificationService : ContextWrapper
    {
        private readonly NotificationManager _manager;

        public AndroidFireBaseNotificationService(Context context) : base(context)
        {
            // Fetched once per instance; DriverAppFirebaseService creates a new instance for each
            // received message.
            _manager = (NotificationManager)GetSystemService(NotificationService);
        }

        public void ShowNotification(IDictionary<string, string> data)
        {
            var notification = data.ToNotificationDataObject();

            // Types not listed here post no notification, but they still reach the notifier call
            // below.
            switch (notification)
            {
                case JobAssignedNotificationData jobAssigned:
                    ShowFireBaseNotification(jobAssigned);
                    break;
                case ImJobAssignedNotificationData jobAssigned:
                    ShowFireBaseNotification(jobAssigned);
                    break;
                case NightModeNewOrderNotificationData nightModeNewOrder:
                    ShowFireBaseNotification(nightModeNewOrder);
                    break;
                case NightModeNewImOrderNotificationData nightModeNewOrder:
                    ShowFireBaseNotification(nightModeNewOrder);
                    break;
                case JobUnassignedNotificationData jobUnassigned:
                    ShowFireBaseNotification(jobUnassigned);
                    break;

                case JobLocationChangedNotificationData jobLocationChanged:
                    ShowFireBaseNotification(jobLocationChanged);
                    break;
                case TestPushNotification testPushNotification:
                    ShowFireBaseNotification(testPushNotification);
                    break;
            }

            // The notifier is called for every message after the switch, whether or not a
            // notification was posted.
            var notificationHandler = DependencyInjectionService.Get<INotificationNotifier>();

            notificationHandler.OnNotificationReceived(notification);
        }

        private void ShowFireBaseNotification(NightModeNewImOrderNotificationData nightModeNewOrder)
        {
            // Night-mode notifications carry only a localized title; nothing from the payload is
            // shown.
            Notification notification = CreateNightModeNotification(AppResource.notification_night_mode_planning_new_im_order);

            _manager.Notify(NotificationIdHelper.GetNextId(), notification);
        }

        private Notification CreateNightModeNotification(string text)
        {
            // Every night-mode notification opens the night-mode planning screen, whatever order
            // it announces.
            Intent resultIntent = IntentHelper.TryCreateIntentForAction(this, new OpenNightModePlanning());

            // Both night-mode kinds share this request code, so their pending intents differ only
            // if the intents themselves differ.
            const int requestCode = 200;

            PendingIntent resultPendingIntent = PendingIntent.GetActivity(this, requestCode, resultIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            // Night-mode and IM assignment notifications use the priority channel, and the other
            // job notifications use the default one. The channel id must match a channel
            // registered with the system, because Android 8 and later do not show a notification
            // posted to an unknown channel.
            var builder = new NotificationCompat.Builder(this, "nl.zalrizo.driverapp.PriorityChannel")
                    .SetContentTitle(text)
                    .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                    .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                    .SetAutoCancel(true)
                    .SetContentIntent(resultPendingIntent);

            var notification = builder.Build();
            return notification;
        }

        /// <summary>
        /// Same as the IM night-mode overload except for the localized title.
        /// </summary>
        private void ShowFireBaseNotification(NightModeNewOrderNotificationData nightModeNewOrder)
        {
            Notification notification = CreateNightModeNotification(AppResource.notification_night_mode_planning_new_order);

            _manager.Notify(NotificationIdHelper.GetNextId(), notification);
        }

        private void ShowFireBaseNotification(ImJobAssignedNotificationData imJobAssigned)
        {
            // Posting with an id that is still shown would replace that notification, so
            // uniqueness depends on NotificationIdHelper.
            int notifyId = NotificationIdHelper.GetNextId();

            Intent resultIntent = IntentHelper.TryCreateIntentForAction(this, imJobAssigned.GetDefaultNotificationAction());

            // Hashing the activity id gives each activity its own request code, so pending intents
            // for different activities are kept apart.
            PendingIntent resultPendingIntent = PendingIntent.GetActivity(this,
                imJobAssigned.ActivityId.GetHashCode(), resultIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            // The IM title is one fixed localized string; the location goes into the text line.
            var jobAssignedNotificationTitle = AppResource.notification_im_assigned;

            var builder = new NotificationCompat.Builder(this,
                    "nl.zalrizo.driverapp.PriorityChannel")
                .SetContentTitle(jobAssignedNotificationTitle)
                .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentText(imJobAssigned.LocationInfo)
                .SetAutoCancel(true)
                .SetContentIntent(resultPendingIntent);

            _manager.Notify(notifyId, builder.Build());
        }

        private void ShowFireBaseNotification(JobAssignedNotificationData jobAssigned)
        {
            int notifyId = NotificationIdHelper.GetNextId();

            Intent resultIntent = IntentHelper.TryCreateIntentForAction(this, jobAssigned.GetDefaultNotificationAction());

            PendingIntent resultPendingIntent = PendingIntent.GetActivity(this, jobAssigned.ActivityId.GetHashCode(), resultIntent,
                PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            // The job type selects the localized label, so JobType "Pickup" looks up
            // planning_jobtype_pickup. For a missing key GetString returns null, which
            // interpolates as empty text, and the title then starts with a space before the
            // location.
            var notificationTypeKey = $"planning_jobtype_{jobAssigned.JobType.ToLowerInvariant()}";
            var jobAssignedNotificationTitleType = AppResource.ResourceManager.GetString(notificationTypeKey);

            var jobAssignedNotificationTitle = $"{jobAssignedNotificationTitleType} {jobAssigned.LocationInfo}";

            var builder = new NotificationCompat.Builder(this,
                    "nl.zalrizo.driverapp.DefaultChannel")
                .SetContentTitle(jobAssignedNotificationTitle)
                .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentText(jobAssigned.VehicleInfo)
                .SetAutoCancel(true)
                .SetContentIntent(resultPendingIntent);

            _manager.Notify(notifyId, builder.Build());
        }

        private void ShowFireBaseNotification(JobUnassignedNotificationData jobUnassigned)
        {
            int notifyId = NotificationIdHelper.GetNextId();

            Intent resultIntent = IntentHelper.TryCreateIntentForAction(this, jobUnassigned.GetDefaultNotificationAction());

            // Unassigned and location-changed notifications base their request code on the job id
            // rather than the activity id.
            PendingIntent resultPendingIntent =
                PendingIntent.GetActivity(this, jobUnassigned.JobId.GetHashCode(), resultIntent,
                    PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            var jobUnassignedNotificationTitle = AppResource.ResourceManager.GetString("planning_canceled");
            var notificationTypeKey = $"planning_jobtype_{jobUnassigned.JobType.ToLowerInvariant()}";
            var jobUnassignedNotificationTitleType = AppResource.ResourceManager.GetString(notificationTypeKey);

            // Gives "<canceled label>: <job type label>" as the title, with location and vehicle
            // joined by " - " as the body.
            var jobUnassignedTitle = $"{jobUnassignedNotificationTitle}: {jobUnassignedNotificationTitleType}";

            var builder = new NotificationCompat.Builder(this, "nl.zalrizo.driverapp.DefaultChannel")
                .SetContentTitle(jobUnassignedTitle)
                .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentText($"{jobUnassigned.LocationInfo} - {jobUnassigned.VehicleInfo}")
                .SetAutoCancel(true)
                .SetContentIntent(resultPendingIntent);

            _manager.Notify(notifyId, builder.Build());
        }

        private void ShowFireBaseNotification(JobLocationChangedNotificationData jobLocationChanged)
        {
            int notifyId = NotificationIdHelper.GetNextId();

            Intent resultIntent = IntentHelper.TryCreateIntentForAction(this, jobLocationChanged.GetDefaultNotificationAction());

            PendingIntent resultPendingIntent =
                PendingIntent.GetActivity(this, jobLocationChanged.JobId.GetHashCode(), resultIntent,
                    PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            var jobLocationChangedNotificationTitle = AppResource.ResourceManager.GetString("planning_location_changed");
            var notificationTypeKey = $"planning_jobtype_{jobLocationChanged.JobType.ToLowerInvariant()}";
            var jobLocationChangedNotificationTitleType = AppResource.ResourceManager.GetString(notificationTypeKey);

            // Same title shape as the unassigned case; the body holds only the vehicle info.
            var jobLocationChangedTitle = $"{jobLocationChangedNotificationTitle}: {jobLocationChangedNotificationTitleType}";

            var builder = new NotificationCompat.Builder(this, "nl.zalrizo.driverapp.DefaultChannel")
                .SetContentTitle(jobLocationChangedTitle)
                .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentText($"{jobLocationChanged.VehicleInfo}")
                .SetAutoCancel(true)
                .SetContentIntent(resultPendingIntent);

            _manager.Notify(notifyId, builder.Build());
        }

        private void ShowFireBaseNotification(TestPushNotification testPushNotification)
        {
            int notifyId = NotificationIdHelper.GetNextId();

            var notificationTitle = AppResource.ResourceManager.GetString("notification_test_default");
            var notificationBody = AppResource.ResourceManager.GetString("notification_test_default_body");

            // IsPriority only picks the channel. Title and body are fixed localized test strings,
            // and no content intent is set, so tapping opens nothing.
            string channelName = testPushNotification.IsPriority ? "PriorityChannel" : "DefaultChannel";

            var builder = new NotificationCompat.Builder(this, $"nl.zalrizo.driverapp.{channelName}")
                .SetContentTitle(notificationTitle)
                .SetContentText(notificationBody)
                .SetColor(ContextCompat.GetColor(this, Resource.Color.accent))
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetAutoCancel(true);

            _manager.Notify(notifyId, builder.Build());
        }

        private (Uri, AudioAttributes) GetDefaultSound()
        {
            Uri soundUri = Uri.Parse($"android.resource://{PackageName}/raw/toeter");

            var attributes = new AudioAttributes.Builder()
                .SetUsage(AudioUsageKind.Alarm)
                .SetContentType(AudioContentType.Sonification)
                .Build();

            return (soundUri, attributes);
        }
    }
}
