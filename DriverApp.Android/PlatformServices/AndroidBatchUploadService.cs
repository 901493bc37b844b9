/*
 * Hands an image batch to UploadImagesForegroundService. Each image is reduced to its document id
 * and file path and serialized to JSON, then sent with the order and activity ids as intent
 * extras. A delegate cannot travel in an Intent, so the completion callback is parked in the
 * service's static registry and only its id goes along.
 */
using DriverApp.Droid.ForegroundServices;
using DriverApp.PlatformServices;
using System;
using System.Linq;
using Android.Content;
using Android.App;
using DriverApp.Models;
using Newtonsoft.Json;

namespace DriverApp.Droid.PlatformServices
{
    public class AndroidBatchUploadService : IPlatformBatchUploadService
    {
        public void StartUpload(ImageUploadBatch batch, Action<ImageUploadBatch> callback = null)
        {
            using (batch)
            {
                // A null or empty image list starts no service, and the callback is never invoked.
                if (batch.Images == null || batch.Images.Count == 0)
                {
                    return;
                }

                var imagesSimple = batch.Images
                    .Select(item => new ImageUploadSimple(item.DocumentId, item.Image.Path))
                    .ToList();

                var intent = new Intent(Application.Context, typeof(UploadImagesForegroundService))
                    .SetAction("START_IMAGE_BATCH_UPLOAD")
                    .PutExtra("orderId", batch.OrderId.ToString())
                    .PutExtra("activityId", batch.ActivityId.ToString())
                    .PutExtra("images", JsonConvert.SerializeObject(imagesSimple))
                    .PutExtra("callbackId", UploadImagesForegroundService.AddCallback(() => callback?.Invoke(batch)));

                Application.Context.StartForegroundService(intent);
            }
        }
    }
}
