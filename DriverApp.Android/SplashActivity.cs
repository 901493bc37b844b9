/*
 * Launcher activity shown with the splash theme; it immediately starts MainActivity. Because of
 * NoHistory it is dropped from the back stack, so pressing back in MainActivity does not return to
 * the splash.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;

namespace DriverApp.Droid
{
    [Activity(Label = "@string/application_name", 
        Icon = "@mipmap/ic_launcher", 
        Theme = "@style/AppTheme.Splash", 
        MainLauncher = true, 
        NoHistory = true, 
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        protected override void OnResume()
        {
            base.OnResume();
     
            // Because the launch happens in OnResume, MainActivity is started each time this
            // activity comes to the foreground.
            Startup();
        }

        void Startup()
        {
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
