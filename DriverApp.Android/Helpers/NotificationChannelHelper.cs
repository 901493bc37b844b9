/*
 * Registers five Android notification channels under fixed ids, which other code passes when
 * building notifications; for example, the upload service uses UploadChannelId.
 * CreateNotificationChannels has to run before anything is posted on these channels. Android
 * allows creating a channel that already exists and only updates its name, so calling it again is
 * harmless.
 */
using Android.App;
using Android.Content;
using DriverApp.Resources.Localization;
using Application = Android.App.Application;

namespace DriverApp.Droid.Helpers
{
    public class NotificationChannelHelper
    {
        public const string PriorityChannelId = "nl.zalrizo.driverapp.PriorityChannel";
        public const string DefaultChannelId = "nl.zalrizo.driverapp.DefaultChannel";
        /// <summary>
        /// The two geofence channels share one display name but differ in importance: High here,
        /// Low for the foreground one.
        /// </summary>
        public const string GeofenceChannelId = "GeofenceForegroundService_channel_AO";
        public const string GeofenceForegroundChannelId = "GeofenceForegroundService_foreground_channel_AO";
        public const string UploadChannelId = "nl.zalrizo.driverapp.UploadChannel";

        /// <summary>
        /// Single shared instance. The class keeps no state.
        /// </summary>
        public static NotificationChannelHelper Instance { get; } = new NotificationChannelHelper();

        public void CreateNotificationChannels()
        {
            var manager = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

            manager.CreateNotificationChannel(new NotificationChannel(PriorityChannelId, AppResource.notification_channel_priority_name, NotificationImportance.High));
            manager.CreateNotificationChannel(new NotificationChannel(DefaultChannelId, AppResource.notification_channel_default_name, NotificationImportance.Default));
            manager.CreateNotificationChannel(new NotificationChannel(GeofenceChannelId, AppResource.notification_channel_geofence_name, NotificationImportance.High));
            manager.CreateNotificationChannel(new NotificationChannel(GeofenceForegroundChannelId, AppResource.notification_channel_geofence_name, NotificationImportance.Low));
            manager.CreateNotificationChannel(new NotificationChannel(UploadChannelId, AppResource.upload_notification_channel_name, NotificationImportance.Low));
        }
    }
}
