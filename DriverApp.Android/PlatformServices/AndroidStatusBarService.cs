/*
 * Colors the current activity's status bar with a slightly darker shade of the given Forms color.
 */
using Android.OS;
using DriverApp.PlatformServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using Platform = Xamarin.Essentials.Platform;

namespace DriverApp.Droid.PlatformServices
{
    public class AndroidStatusBarService : IPlatformStatusBarService
    {
        public void SetStatusBarColor(Xamarin.Forms.Color color)
        {
            // Only supported on Lollipop and upwards
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                // Lowers luminosity by 0.1, so a color at luminosity 0.5 becomes 0.4.
                var newColor = color.AddLuminosity(-0.1);
                var nativeColor = newColor.ToAndroid();
                // With no current activity or window, nothing changes.
                Platform.CurrentActivity?.Window?.SetStatusBarColor(nativeColor);
            }
        }
    }
}
