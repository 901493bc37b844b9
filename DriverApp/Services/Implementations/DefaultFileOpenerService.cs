/*
 * Downloads attachments and images over HTTP into a cache directory and hands them to the platform
 * launcher to open. OpenAttachment always downloads, while OpenImage downloads an absolute URL and
 * opens an existing local path directly. DownloadAttachment fetches with a named HttpClient, fails
 * on a non-success status, and writes the body to a path that GetAttachmentStoragePath has
 * checked. Public and protected entry points are wrapped in ProcessRequest, and the virtual
 * members let subclasses change where files are stored and how they are opened.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class DefaultFileOpenerService : AppServiceBase, IFileOpenerService
    {
        /// <summary>
        /// Name under which the client is requested from the factory, so downloads use whatever
        /// client is configured under this name.
        /// </summary>
        public const string HTTP_CLIENT_NAME = "DefaultFileOpenerService";
        private readonly IFileSystemService _fileSystem;
        private readonly ILauncherService _launcherService;
        private readonly IHttpClientFactory _clientFactory;

        public DefaultFileOpenerService(ILauncherService launcherService,
            IHttpClientFactory httpClientFactory,
            IFileSystemService fileSystem, 
            IDriverAppTelemetryClient telemetryClient) : base(telemetryClient)
        {
            _fileSystem = fileSystem;
            _clientFactory = httpClientFactory;
            _launcherService = launcherService;
        }

        public virtual Task OpenAttachment(string attachmentUrl, string title, string filename)
        {
            return ProcessRequest(
                async () =>
                {
                    var path = await DownloadAttachment(new Uri(attachmentUrl), filename);
                    // If DownloadAttachment throws, this line is never reached and nothing is
                    // opened.
                    if (_fileSystem.Exists(path))
                    {
                        await OpenAttachmentFromFile(path, title);
                    }
                }, nameof(OpenAttachment));
        }

        public virtual Task OpenImage(string imageUrl, string title, string filename)
        {
            return ProcessRequest(
                async () =>
                {
                    // Both checks run. An absolute URL is downloaded and opened, and a string
                    // naming an existing file is opened from disk.
                    if (Uri.IsWellFormedUriString(imageUrl, UriKind.Absolute))
                    {
                        await OpenImageFromUri(new Uri(imageUrl, UriKind.Absolute), title, filename);
                    }
                    if (_fileSystem.Exists(imageUrl))
                    {
                        await OpenImageFromFile(imageUrl, title);
                    }
                }, nameof(OpenImage));
        }

        protected virtual Task OpenImageFromUri(Uri imageUrl, string title, string filename)
        {
            return ProcessRequest(
                async () =>
                {
                    var path = await DownloadAttachment(imageUrl, filename);
                    await OpenImageFromFile(path, title);
                }, nameof(OpenImageFromUri));
        }

        protected virtual string GetTempDir()
        {
            return _fileSystem.CacheDirectory;
        }

        protected virtual Task OpenImageFromFile(string path, string title)
        {
            return ProcessRequest(
                () =>
                {
                    return _launcherService.OpenAsync(new OpenFileRequest()
                    {
                        File = new ReadOnlyFile(path, "image/*"),
                        Title = title
                    });
                }, nameof(OpenImageFromFile));
        }

        private async Task<string> DownloadAttachment(Uri attachmentUrl, string filename)
        {
            using (var client = GetHttpClient())
            {
                using (var httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, attachmentUrl))
                {
                    using (var attachment = await client.SendAsync(httpRequestMessage))
                    {
                        // Throws on a non-success status before any file is created.
                        attachment.EnsureSuccessStatusCode();
                        var attachmentStoragePath = GetAttachmentStoragePath(filename);
                        using (var os = _fileSystem.FileStream(attachmentStoragePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            await attachment.Content.CopyToAsync(os);
                        }
                        return attachmentStoragePath;
                    }
                }
            }
        }

        private string GetAttachmentStoragePath(string filename)
        {
            var tempDir = GetTempDir();
            var storagePath = Path.Combine(tempDir, filename);
            // Example: with cache directory /cache, the file name ../x resolves to /x, which does
            // not start with /cache/, so an ArgumentException is thrown; report.pdf resolves to
            // /cache/report.pdf and passes.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(tempDir) ? "." : tempDir);
            var fullPath = Path.GetFullPath(Path.Combine(basePath, filename));
            // Appending the separator keeps a sibling such as /cache2/x from passing the prefix
            // check for /cache.
            var prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.Ordinal))
            {
                throw new ArgumentException("The file name must refer to a file inside the temporary directory.", nameof(filename));
            }
            // Returns the combined path rather than the normalized fullPath.
            return storagePath;
        }

        protected HttpClient GetHttpClient()
        {
            return _clientFactory.CreateClient(HTTP_CLIENT_NAME);
        }

        protected virtual Task OpenAttachmentFromFile(string path, string title)
        {
            return _launcherService.OpenAsync(new OpenFileRequest()
            {
                File = new ReadOnlyFile(path),
                Title = title
            });
        }
    }
}
