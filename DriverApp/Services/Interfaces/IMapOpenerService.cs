/*
 * Opens a map at a location, using Xamarin.Essentials map launch options.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverApp.Services.Interfaces
{
    public interface IMapOpenerService
    {
        Task OpenAsync(Location location, MapLaunchOptions mapLauncherOptions);
    }
}
