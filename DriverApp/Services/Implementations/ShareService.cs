/*
 * Opens the platform share sheet for one file, given its full local path and a title. The task
 * finishes when the share request call returns.
 */
using System;
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class ShareService : IShareService
    {
        public async Task ShareFile(string title, string fullPath)
        {
            var file = new ShareFile(fullPath);
            var request = new ShareFileRequest
            {
                File = file,
                Title = title
            };
            await Share.RequestAsync(request);
        }
    }
}
