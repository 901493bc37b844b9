/*
 * Passes a URI string or a file request straight to the Xamarin.Essentials launcher.
 */
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class LauncherService : ILauncherService
    {
        public Task OpenAsync(string uri) => Launcher.OpenAsync(uri);
            
        public Task OpenAsync(OpenFileRequest openFileRequest) => Launcher.OpenAsync(openFileRequest);
    }
}
