/*
 * Opens a URI string, or a file through a Xamarin.Essentials OpenFileRequest.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverApp.Services.Interfaces
{
    public interface ILauncherService
    {
        Task OpenAsync(string uri);

        Task OpenAsync(OpenFileRequest openFileRequest);
    }
}
