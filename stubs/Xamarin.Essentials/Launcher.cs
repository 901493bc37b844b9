// Stand-in for Xamarin.Essentials' Launcher: what the app asks the OS to open is recorded; http(s) links always have a handler.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static List<string> OpenedUris { get; } = new List<string>();

        public static List<OpenFileRequest> OpenedFiles { get; } = new List<OpenFileRequest>();

        public static HashSet<string> HandledSchemes { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "http", "https" };

        /// <summary>
        /// Records the URI and opens nothing, where the real Launcher hands it to the OS.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                throw new ArgumentNullException(nameof(uri));
            }

            var parsed = new Uri(uri);
            lock (OpenedUris)
            {
                OpenedUris.Add(parsed.OriginalString);
            }

            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            if (request?.File == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            lock (OpenedFiles)
            {
                OpenedFiles.Add(request);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A URI counts as openable only if its scheme is in HandledSchemes, where the real method
        /// asks the OS.
        /// </summary>
        public static async Task<bool> TryOpenAsync(string uri)
        {
            if (!HandledSchemes.Contains(new Uri(uri).Scheme))
            {
                return false;
            }

            await OpenAsync(uri);
            return true;
        }
    }

    public class OpenFileRequest
    {
        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
            : this(fullPath, null)
        {
        }

        public ReadOnlyFile(string fullPath, string contentType)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
            ContentType = contentType;
        }

        public string FullPath { get; }

        public string ContentType { get; }
    }
}
