/*
 * Checks or requests any Xamarin.Essentials permission by its type. The new() constraint lets an
 * implementation create the permission object itself.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DriverApp.Services.Interfaces
{
    public interface IPermissionService
    {
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new();

        Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new();
    }
}
