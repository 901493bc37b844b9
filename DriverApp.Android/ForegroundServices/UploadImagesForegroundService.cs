/*
 * Uploads a batch of images for one order activity as an Android foreground service. The batch
 * arrives in a start intent that carries the images as JSON, the order and activity ids, and an
 * optional callback key. OnStartCommand shows a progress notification, puts the service in the
 * foreground, and takes the callback out of the static registry that AddCallback fills. It then
 * hands the batch to Upload on a pool thread. Upload sends each file through IDriverService and
 * runs the callback. It stops the service once the shared active-upload counter reaches zero, and
 * for any failures it posts a notification whose tap restarts the service with only the failed
 * images.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using DriverApp.Droid.Helpers;
using DriverApp.Models;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.ErrorTracking;
using DriverApp.Setup;
using Newtonsoft.Json;

namespace DriverApp.Droid.ForegroundServices
{
    [Service(Name = "nl.zalrizo.driverapp.UploadImagesForegroundService", ForegroundServiceType = Android.Content.PM.ForegroundService.TypeDataSync, Exported = false)]
    public class UploadImagesForegroundService : Service
    {
        /// <summary>
        /// One fixed id, so every batch's progress notification replaces the previous one in the
        /// foreground slot; failure notifications get their own ids from NotificationIdHelper.
        /// </summary>
        private const int UPLOAD_NOTIFICATION_ID = 20190112;

        /// <summary>
        /// Static, so a callback registered before the intent is sent can be found by the service
        /// instance. Each entry is removed when its batch starts, so a callback runs at most once.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Action> Callbacks = new ConcurrentDictionary<string, Action>();

        /// <summary>
        /// Counts batches that have started but not finished. Only the batch that brings it back to
        /// zero stops the service, so one batch ending never cuts off another that is still
        /// running.
        /// </summary>
        private int _activeUploads;

        /// <summary>
        /// The returned key goes into the intent's callbackId extra. An id that is never sent in an
        /// intent leaves its entry in the dictionary.
        /// </summary>
        public static string AddCallback(Action callback)
        {
            var callbackId = Guid.NewGuid().ToString();
            Callbacks[callbackId] = callback;
            return callbackId;
        }

        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A missing or different action is ignored. NotSticky keeps Android from recreating
            // the service with a null intent after killing it, because that intent would carry no
            // batch to upload.
            if (intent?.Action != "START_IMAGE_BATCH_UPLOAD")
            {
                return StartCommandResult.NotSticky;
            }

            // The images extra is the JSON list written by the caller, or by the retry intent in
            // Upload, which serializes the failed items the same way.
            var images = JsonConvert.DeserializeObject<List<ImageUploadSimple>>(intent.GetStringExtra("images"));
            // The service goes into the foreground before any other work, since a service started
            // with startForegroundService must call StartForeground promptly. The text is
            // formatted with the batch size.
            StartForeground(UPLOAD_NOTIFICATION_ID, CreateNotification(AppResource.dialog_uploading_title, string.Format(AppResource.attachment_uploaden_images_start, images.Count)));

            // The empty fallback is needed because ConcurrentDictionary throws on a null key.
            // AddCallback only stores GUID strings, so a retry intent, which has no callbackId,
            // gets a null callback.
            Callbacks.TryRemove(intent.GetStringExtra("callbackId") ?? string.Empty, out var callback);
            var orderId = Guid.Parse(intent.GetStringExtra("orderId"));
            var activityId = Guid.Parse(intent.GetStringExtra("activityId"));
            // The counter is raised on the calling thread before the task is queued, so a batch
            // that is finishing at the same moment cannot see zero and stop the service under this
            // one.
            Interlocked.Increment(ref _activeUploads);
            // The task is not awaited: OnStartCommand returns at once, and the uploads run on a
            // thread-pool thread.
            Task.Run(() => Upload(orderId, activityId, images, callback));

            return StartCommandResult.NotSticky;
        }

        private async Task Upload(Guid orderId, Guid activityId, List<ImageUploadSimple> images, Action callback)
        {
            var driverService = DependencyInjectionService.Get<IDriverService>();
            var failed = new List<ImageUploadSimple>();

            // Images go one at a time in list order, and a failure does not stop the rest. Both a
            // false result and an exception put the image on the failed list.
            for (var i = 0; i < images.Count; i++)
            {
                try
                {
                    using (var stream = File.OpenRead(images[i].Path))
                    {
                        if (!await driverService.UploadImage(orderId, activityId, images[i].DocumentId, stream, null))
                        {
                            failed.Add(images[i]);
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorTracker.TrackError(e);
                    failed.Add(images[i]);
                }
            }

            // The callback runs after every image has been tried, whether any failed or not.
            callback?.Invoke();
            // StopForeground with Remove also takes down the progress notification.
            if (Interlocked.Decrement(ref _activeUploads) == 0)
            {
                StopForeground(StopForegroundFlags.Remove);
                StopSelf();
            }

            // This is posted after the service may already have stopped, as a normal notification
            // that outlives it. For example, 1 failure out of 3 gives a title formatted with 1 and
            // 3, and a retry intent that carries only that one image.
            if (failed.Count > 0)
            {
                var manager = (NotificationManager)GetSystemService(NotificationService);
                // A fresh id per failure gives each batch its own notification. As the request
                // code, it also gives each batch its own PendingIntent, so UpdateCurrent cannot
                // overwrite the extras of another batch's retry.
                var notificationId = NotificationIdHelper.GetNextId();
                var retryIntent = new Intent(this, typeof(UploadImagesForegroundService))
                    .SetAction("START_IMAGE_BATCH_UPLOAD")
                    .PutExtra("orderId", orderId.ToString())
                    .PutExtra("activityId", activityId.ToString())
                    .PutExtra("images", JsonConvert.SerializeObject(failed));
                // A foreground-service PendingIntent starts the service through
                // startForegroundService on tap; Immutable keeps the intent from being altered by
                // whoever sends it.
                var retry = PendingIntent.GetForegroundService(this, notificationId, retryIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                manager.Notify(notificationId, CreateNotification(string.Format(AppResource.error_upload_image_x_from_y_title, failed.Count, images.Count), AppResource.error_upload_image_touch_to_retry, retry));
            }
        }

        /// <summary>
        /// A null contentIntent, as on progress notifications, makes a tap do nothing. AutoCancel
        /// dismisses a tapped failure notification.
        /// </summary>
        private Notification CreateNotification(string title, string text, PendingIntent contentIntent = null)
        {
            return new NotificationCompat.Builder(this, NotificationChannelHelper.UploadChannelId)
                .SetSmallIcon(Resource.Drawable.ic_status_bar_notification)
                .SetContentTitle(title)
                .SetContentText(text)
                .SetContentIntent(contentIntent)
                .SetAutoCancel(true)
                .Build();
        }
    }
}
