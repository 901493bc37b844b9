/*
 * Requests media permission and returns the Xamarin.Essentials permission status.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverApp.Services.Interfaces
{
    public interface IMediaPermissionsService
    {
        Task<PermissionStatus> RequestAsync();
    }
}
