/*
 * Puts file system access behind an interface: the cache directory, joining paths, checking
 * existence, opening streams with a chosen mode, access and sharing, deleting files, and listing a
 * directory's files.
 */
using System.Collections.Generic;
using System.IO;

namespace DriverApp.Services.Interfaces
{
    public interface IFileSystemService
    {
        string CacheDirectory { get; }

        string Combine(string path1, string path2);

        bool Exists(string filePath);

        Stream FileStream(string path, FileMode fileMode, FileAccess fileAccess, FileShare fileShare);

        void Delete(string path);

        IEnumerable<string> GetFiles(string directory);
    }
}
