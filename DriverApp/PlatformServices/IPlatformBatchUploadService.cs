/*
 * Platform hook that starts uploading an image batch, with an optional callback that takes the
 * batch.
 */
using System;
using DriverApp.Models;

namespace DriverApp.PlatformServices
{
    public interface IPlatformBatchUploadService
    {
        void StartUpload(ImageUploadBatch batch, Action<ImageUploadBatch> callback = null);
    }
}
