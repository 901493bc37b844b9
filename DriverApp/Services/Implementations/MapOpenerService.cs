/*
 * Opens the platform maps app at the given location with the given options through
 * Xamarin.Essentials Map.
 */
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;
using Map = Xamarin.Essentials.Map;

namespace DriverApp.Services.Implementations
{
    public class MapOpenerService : IMapOpenerService
    {
        public async Task OpenAsync(Location location, MapLaunchOptions mapLauncherOptions)
        {
            await Map.OpenAsync(location, mapLauncherOptions);
        }
    }
}
