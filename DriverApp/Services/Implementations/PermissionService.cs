/*
 * Puts the static Xamarin.Essentials Permissions API behind an injectable interface, passing the
 * permission type through unchanged. CheckStatusAsync only reads the current status, while
 * RequestAsync may show the system prompt.
 */
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace DriverApp.Services.Implementations
{
    public class PermissionService : IPermissionService
    {
        public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Permissions.CheckStatusAsync<TPermission>();
        }

        public Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Permissions.RequestAsync<TPermission>();
        }
    }
}
