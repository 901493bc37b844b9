/*
 * Gets the device position for one-off use and returns null rather than throwing. It first asks
 * for when-in-use location permission, then returns the last known location if there is one. Only
 * if there is none does it ask for a fresh fix, and only when geolocation is available and
 * enabled.
 */
using System;
using System.Threading.Tasks;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;
using Permissions = Xamarin.Essentials.Permissions;
using DriverApp.Services.ErrorTracking;
using DriverApp.Settings;

namespace DriverApp.Services.Implementations
{
    public class GpsLocationService : IGpsLocationService
    {
        private readonly IGeolocator _locator;
        private readonly IPermissionService _permissionService;
        private readonly ILogger<GpsLocationService> _logger;

        public GpsLocationService(IGeolocator locator, IPermissionService permissionService, ILogger<GpsLocationService> logger)
        {
            _locator = locator;
            _permissionService = permissionService;
            _logger = logger;
        }

        public async Task<Position> TryGetCurrentLocation()
        {
            // A null result can mean permission denied, no location service, or a failure that was
            // caught and logged.
            var userAllowsForegroundLocationPermission = await RequestForegroundLocationPermission();
            if (!userAllowsForegroundLocationPermission)
            {
                return null;
            }

            try
            {
                _locator.DesiredAccuracy = Config.DesiredGeolocationAccuracy;

                // A cached fix is preferred even though it may be old, which avoids waiting for a
                // fresh one.
                var last = await _locator.GetLastKnownLocationAsync();

                if (last is { })
                {
                    return last;
                }

                if (!_locator.IsGeolocationAvailable || !_locator.IsGeolocationEnabled)
                {
                    return null;
                }

                // Waits up to 20 seconds for a fresh fix and includes heading.
                var current = await _locator.GetPositionAsync(TimeSpan.FromSeconds(20), null, true);
                return current;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to get current location");
                ErrorTracker.TrackError(e);
            }

            return null;
        }

        private async Task<bool> RequestForegroundLocationPermission()
        {
            var status = await _permissionService.RequestAsync<Permissions.LocationWhenInUse>();

            // Only Granted counts as allowed; every other status, such as Denied or Restricted,
            // gives false.
            return status switch
            {
                PermissionStatus.Granted => true,
                _ => false
            };
        }
    }
}
