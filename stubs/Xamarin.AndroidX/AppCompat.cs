// Stand-in for Xamarin.AndroidX.AppCompat's AppCompatActivity and AppCompatDelegate: the compat activity and the app-wide night mode.
using Android.App;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }

    public static class AppCompatDelegate
    {
        public const int ModeNightNo = 1;
        public const int ModeNightUnspecified = -100;

        public static int DefaultNightMode { get; set; } = ModeNightUnspecified;
    }
}
