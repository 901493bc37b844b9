/*
 * Tells whether the app runs on Android, so shared code can branch by platform.
 */
namespace DriverApp.Services.Interfaces
{
    public interface IDevicePlatformChecker
    {
        bool IsAndroid { get; }
    }
}
