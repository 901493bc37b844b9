// Stand-in for Xamarin.Essentials' Platform (Android): keeps the activity it was initialised with.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static dynamic CurrentActivity { get; private set; }

        public static void Init(object activity, object bundle)
        {
            CurrentActivity = activity;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults)
        {
        }
    }
}
