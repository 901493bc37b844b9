// Stand-in for Akavache's BlobCache: the application's two caches. Once an application name is
// registered they live in files under the local application data folder.
using System;
using System.IO;

namespace Akavache
{
    public static class BlobCache
    {
        private static IBlobCache _localMachine;
        private static ISecureBlobCache _secure;

        public static string ApplicationName { get; set; }

        public static IBlobCache LocalMachine
        {
            get => _localMachine ??= new InMemoryBlobCache(FileFor("blobs"));
            set => _localMachine = value;
        }

        public static ISecureBlobCache Secure
        {
            // Secure is built the same way as LocalMachine, only under another file name, whereas
            // Akavache's Secure cache encrypts what it stores.
            get => _secure ??= new InMemoryBlobCache(FileFor("secret"));
            set => _secure = value;
        }

        private static string FileFor(string name)
        {
            if (string.IsNullOrEmpty(ApplicationName))
            {
                return null;
            }

            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            return Path.Combine(folder, ApplicationName, "BlobCache", name + ".json");
        }
    }
}

namespace Akavache.Sqlite3
{
    public static class Registrations
    {
        public static void Start(string applicationName, Action initSql)
        {
            initSql?.Invoke();
            BlobCache.ApplicationName = applicationName;
        }
    }
}
