/*
 * Caches checklist photos by document id and works out where to load one from. StoreInTempStorage
 * copies a picked media file into the cache directory under the document id. LocateChecklistPhoto
 * returns that local path if the file is present, and otherwise a download URL on the API built
 * from the order and document ids. Both run through ProcessRequest from the base class.
 */
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Plugin.Media.Abstractions;
using Settings = DriverApp.Settings;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DriverApp.Services.Implementations
{
    public class ChecklistPhotoService : AppServiceBase, IChecklistPhotoService
    {
        private readonly IFileSystemService _fileSystemService;

        public ChecklistPhotoService(IFileSystemService fileSystemService, IDriverAppTelemetryClient telemetryClient) : base(telemetryClient)
        {
            _fileSystemService = fileSystemService;
        }

        public Task StoreInTempStorage(MediaFile mediaFile, Guid documentId)
        {
            return ProcessRequest(async () =>
                {
                    var fileLocation = GetTempFileLocation(documentId);
                    // FileMode.Create overwrites any photo already stored for the same document
                    // id.
                    using (var tempFile = _fileSystemService.FileStream(fileLocation, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        using (var stream = mediaFile.GetStream())
                        {
                            await stream.CopyToAsync(tempFile);
                        }
                    }
                }
            , nameof(StoreInTempStorage));
        }

        public string LocateChecklistPhoto(Guid orderId, Guid documentId)
        {
            return ProcessRequest(() =>
                {
                    var tempFileLocation = GetTempFileLocation(documentId);
                    if (_fileSystemService.Exists(tempFileLocation))
                    {
                        return tempFileLocation;
                    }

                    return $"{Settings.Config.ApiBaseUrl}/api/driver/{orderId}/downloadattachment/{documentId}";
                }
            , nameof(LocateChecklistPhoto));
        }

        private string GetTempFileLocation(Guid documentId)
        {
            // The file name is the bare GUID string with no extension, and both public methods
            // build the path only through this helper.
            return _fileSystemService.Combine(_fileSystemService.CacheDirectory, documentId.ToString());
        }
    }
}
