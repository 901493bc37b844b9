// Stand-in for Plugin.Media's CrossMedia: camera shots and gallery picks are what a test queued in CameraShots / GalleryPicks; none queued means the person cancelled (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable { get; set; } = true;

        public bool IsTakePhotoSupported { get; set; } = true;

        public bool IsPickPhotoSupported { get; set; } = true;

        public Queue<string> CameraShots { get; } = new Queue<string>();

        public Queue<IReadOnlyList<string>> GalleryPicks { get; } = new Queue<IReadOnlyList<string>>();

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// Options such as directory, name, size and compression are ignored; the queued file is
        /// returned as it stands, with no camera shown and no copy or resize.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (!IsCameraAvailable || !IsTakePhotoSupported)
            {
                throw new NotSupportedException("This device has no camera.");
            }

            string path;
            lock (CameraShots)
            {
                path = CameraShots.Count > 0 ? CameraShots.Dequeue() : null;
            }

            return Task.FromResult(path == null ? null : ToMediaFile(path));
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var picked = await PickPhotosAsync(options);
            return picked?.FirstOrDefault();
        }

        public Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null)
        {
            if (!IsPickPhotoSupported)
            {
                throw new NotSupportedException("This device has no photo gallery.");
            }

            IReadOnlyList<string> selection;
            lock (GalleryPicks)
            {
                selection = GalleryPicks.Count > 0 ? GalleryPicks.Dequeue() : null;
            }

            return Task.FromResult(selection?.Select(ToMediaFile).ToList());
        }

        private static MediaFile ToMediaFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The queued photo does not exist.", path);
            }

            return new MediaFile(Path.GetFullPath(path));
        }
    }
}
