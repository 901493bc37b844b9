// Stand-in for Plugin.Media.Abstractions: the media contract, the picked or taken file and the capture options.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
        Custom,
        MaxWidthHeight
    }

    public enum MediaPickerModalPresentationStyle
    {
        FullScreen,
        OverFullScreen
    }

    public class PickMediaOptions
    {
        public MediaPickerModalPresentationStyle ModalPresentationStyle { get; set; }

        public bool RotateImage { get; set; } = true;

        public int? MaxWidthHeight { get; set; }

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;

        public bool SaveMetaData { get; set; } = true;

        public int CompressionQuality { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public bool? AllowCropping { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        /// <summary>
        /// Does nothing here, so GetStream still opens the file afterwards, whereas Plugin.Media's
        /// MediaFile throws ObjectDisposedException once disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

        Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null);
    }
}
