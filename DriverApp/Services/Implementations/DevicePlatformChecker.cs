/*
 * Reports whether the app runs on Android by comparing the Xamarin.Forms runtime platform string.
 */
using DriverApp.Services.Interfaces;
using Xamarin.Forms;

namespace DriverApp.Services.Implementations
{
    public class DevicePlatformChecker : IDevicePlatformChecker
    {
        public bool IsAndroid => Device.RuntimePlatform == Device.Android;
    }
}
