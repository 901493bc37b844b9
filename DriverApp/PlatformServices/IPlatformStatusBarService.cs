/*
 * Platform hook that sets the status bar to a Xamarin.Forms colour.
 */
using Xamarin.Forms;

namespace DriverApp.PlatformServices
{
    public interface IPlatformStatusBarService
    {
        void SetStatusBarColor(Color color);
    }
}
