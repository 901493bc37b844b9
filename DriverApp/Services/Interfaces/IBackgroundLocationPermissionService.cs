/*
 * Asynchronously reports whether the user allows location access in the background.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IBackgroundLocationPermissionService
    {
        Task<bool> UserAllowsBackgroundLocationPermission();
    }
}
