/*
 * Describes images waiting to be uploaded. A batch ties a list of ImageUpload items to one order
 * and activity, and each item holds a captured MediaFile together with a document id. Disposing a
 * batch disposes every item, and each item disposes its MediaFile. ImageUploadSimple holds only a
 * file path, so it has nothing to dispose.
 */
using System;
using System.Collections.Generic;

using Plugin.Media.Abstractions;

namespace DriverApp.Models
{
    /// <summary>
    /// Represents a batch of images that need to be uploaded for a single
    /// activity.
    /// </summary>
    public class ImageUploadBatch : IDisposable
    {
        public Guid ActivityId { get; }

        public IReadOnlyList<ImageUpload> Images { get; }

        public Guid OrderId { get; }

        public ImageUploadBatch(Guid orderId, Guid activityId, IReadOnlyList<ImageUpload> images)
        {
            OrderId = orderId;
            ActivityId = activityId;
            // A null list throws ArgumentNullException; an empty list is accepted and gives an
            // empty batch.
            Images = images ?? throw new ArgumentNullException(nameof(images));
        }

        public void Dispose()
        {
            if (Images == null)
            {
                return;
            }
            // The batch owns its images. After Dispose every MediaFile is released, so the list
            // can no longer be used for uploading.
            foreach (var image in Images)
            {
                image.Dispose();
            }
        }
    }

    /// <summary>
    /// Represents a single image that needs to be uploaded.
    /// </summary>
    public class ImageUpload : IDisposable
    {
        public MediaFile Image { get; private set; }

        public Guid DocumentId { get; private set; }

        public ImageUpload(MediaFile image, Guid documentId)
        {
            Image = image ?? throw new ArgumentNullException(nameof(image));
            DocumentId = documentId;
        }

        public void Dispose()
        {
            Image?.Dispose();
        }
    }

    public class ImageUploadSimple
    {
        public Guid DocumentId { get; private set; }

        public string Path { get; private set; }

        public ImageUploadSimple(Guid documentId, string path)
        {
            DocumentId = documentId;
            Path = path;
        }
    }
}
