/*
 * Passes each call straight to System.IO, with the cache directory taken from Xamarin.Essentials
 * FileSystem.
 */
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using xef = Xamarin.Essentials;
using sio = System.IO;

namespace DriverApp.Services.Implementations
{
    public class FileSystemService : Interfaces.IFileSystemService
    {
        public string CacheDirectory => xef::FileSystem.CacheDirectory;

        public string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public bool Exists(string filePath)
        {
            return File.Exists(filePath);
        }

        public Stream FileStream(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            return File.Open(path, fileMode, fileAccess, fileShare);
        }

        public void Delete(string path)
        {
            // File.Delete does not throw when the file itself is absent.
            File.Delete(path);
        }

        public IEnumerable<string> GetFiles(string directory)
        {
            // Files are yielded lazily and come only from the top level of the directory, not from
            // subdirectories.
            return Directory.EnumerateFiles(directory);
        }
    }
}
