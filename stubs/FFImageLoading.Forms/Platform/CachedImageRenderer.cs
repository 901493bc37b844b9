// Stand-in for FFImageLoading.Forms.Platform's CachedImageRenderer: the platform init calls the Android head makes.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsImageViewHandlerInitialized { get; private set; }

        /// <summary>
        /// Ignores enableFastRenderer, which FFImageLoading uses to pick its renderer.
        /// </summary>
        public static void Init(bool? enableFastRenderer)
        {
            IsInitialized = true;
        }

        public static void InitImageViewHandler()
        {
            IsImageViewHandlerInitialized = true;
        }
    }
}
