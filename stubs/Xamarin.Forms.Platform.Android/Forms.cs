// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init and Xamarin.Forms.Visual.Material's FormsMaterial.Init: Forms records that it was initialised.
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            // Only sets the flag here; the real Forms.Init also sets up the Android platform and
            // its renderers.
            IsInitialized = true;
        }
    }

    public static class FormsMaterial
    {
        public static void Init(Context context, Bundle bundle)
        {
        }
    }
}
