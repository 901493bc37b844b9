/*
 * Asynchronously tries to read the device's current GPS position.
 */
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace DriverApp.Services.Interfaces
{
    public interface IGpsLocationService
    {
        Task<Position> TryGetCurrentLocation();
    }
}
