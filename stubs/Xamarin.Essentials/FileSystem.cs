// Stand-in for Xamarin.Essentials' FileSystem: the application's cache and data folders on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// Unlike Essentials' platform app folders, these paths sit under this machine's temp and
        /// local data folders.
        /// </summary>
        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), AppInfo.PackageName, "cache")).FullName;

        public static string AppDataDirectory
        {
            get
            {
                var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                return Directory.CreateDirectory(Path.Combine(root, AppInfo.PackageName, "files")).FullName;
            }
        }
    }
}
