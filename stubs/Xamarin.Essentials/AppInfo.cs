// Stand-in for Xamarin.Essentials' AppInfo and VersionTracking: the running application's name and version.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string PackageName { get; set; } = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";

        public static string VersionString { get; set; } = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "1.0.0.0";
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
    }
}
