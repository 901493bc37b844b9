// Stand-in for Xamarin.Essentials' Permissions: every permission is granted unless a test sets another answer in Statuses.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public static Dictionary<Type, PermissionStatus> Statuses { get; } = new Dictionary<Type, PermissionStatus>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        /// <summary>
        /// Answers from Statuses, or Granted when absent, with no OS check or user prompt as the
        /// real Permissions makes.
        /// </summary>
        private static PermissionStatus StatusOf(Type permission)
        {
            lock (Statuses)
            {
                return Statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Granted;
            }
        }

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(StatusOf(GetType()));

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(StatusOf(GetType()));
        }

        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => Array.Empty<(string, bool)>();
        }

        public class Camera : BasePlatformPermission
        {
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
        }

        public class LocationAlways : BasePlatformPermission
        {
        }
    }
}
