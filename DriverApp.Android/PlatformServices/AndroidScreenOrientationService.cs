/*
 * Sets the requested orientation on MainActivity.Instance to lock portrait or landscape, or to
 * hand rotation back to the device setting. Every method returns silently while no MainActivity
 * instance exists.
 */
using Android.Content.PM;
using DriverApp.Services.Interfaces;

namespace DriverApp.Droid.PlatformServices
{
    public class AndroidScreenOrientationService : IScreenOrientationService
    {
        public void ForceLandscape()
        {
            if (MainActivity.Instance == null)
            {
                return;
            }

            MainActivity.Instance.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            if (MainActivity.Instance == null)
            {
                return;
            }

            MainActivity.Instance.RequestedOrientation = ScreenOrientation.Portrait;
        }

        public void DisableRotation()
        {
            // Not implemented.
        }

        public void EnableRotation()
        {
            if (MainActivity.Instance == null)
            {
                return;
            }

            // User lets the device's rotation setting decide; RestoreDefaultOrientation falls back
            // to this too.
            MainActivity.Instance.RequestedOrientation = ScreenOrientation.User;
        }

        public void RestoreDefaultOrientation() => EnableRotation();
    }
}
