/*
 * Opens a destination in a maps app. On Android, a setting chooses between a Google Maps
 * directions URL and the system map chooser; on every other platform the Google Maps URL is always
 * used. If the chooser fails, for example because no maps app is installed, the user sees an alert
 * instead of an exception.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class MapService : AppServiceBase, IMapService
    {
        private readonly IDevicePlatformChecker _devicePlatformChecker;
        private readonly IMapOpenerService _mapOpener;
        private readonly ISettingsService _settingsService;
        private readonly ILauncherService _uriLauncher;
        private readonly ILogger<MapService> _logger;
        private readonly IUserDialogs _userDialogs;

        public MapService(ISettingsService settingsService, 
            IUserDialogs userDialogs,
            IDevicePlatformChecker devicePlatformChecker,
            IMapOpenerService mapOpener,
            ILauncherService uriLauncher,
            ILogger<MapService> logger,
            IDriverAppTelemetryClient telemetryClient) 
            : base(telemetryClient)
        {
            _uriLauncher = uriLauncher;
            _logger = logger;
            _mapOpener = mapOpener;
            _devicePlatformChecker = devicePlatformChecker;
            _userDialogs = userDialogs;
            _settingsService = settingsService;
        }
        
        /// <summary>
        /// Takes longitude first, but both helpers switch to latitude-first order when they build
        /// the location.
        /// </summary>
        public Task OpenMap(double longitude, double latitude)
        {
            return ProcessRequest(async () =>
            {
                if (_devicePlatformChecker.IsAndroid)
                {
                    if(_settingsService.DefaultNativeMap)
                        await OpenGoogleMaps(longitude, latitude);
                    else
                        await ShowMapPickerForUserToChooseMap(longitude, latitude);
                }
                else
                {
                    await OpenGoogleMaps(longitude, latitude);
                }
            });
        }

        /// <summary>
        /// NavigationMode.None shows the point without starting turn-by-turn directions. Any
        /// failure is logged as a warning, tracked, and shown to the user.
        /// </summary>
        private async Task ShowMapPickerForUserToChooseMap(double longitude, double latitude)
        {
            var location = new Location(latitude, longitude);
            var options = new MapLaunchOptions {NavigationMode = NavigationMode.None};

            try
            {
                await _mapOpener.OpenAsync(location, options);
            }
            catch (Exception exception)
            {
                _logger.LogWarning(exception, "No maps app installed");
                ErrorTracker.TrackError(exception);
                await _userDialogs.AlertAsync(AppResource.maps_no_map_app_installed);
            }
        }

        /// <summary>
        /// InvariantCulture keeps dots as decimal separators. Latitude 59.91 and longitude 10.75
        /// give destination=59.91,10.75, while a culture that uses commas would give "59,91,10,75"
        /// and break the coordinate pair.
        /// </summary>
        private async Task OpenGoogleMaps(double longitude, double latitude)
        {
            var uri = string.Format(CultureInfo.InvariantCulture,
                "https://www.google.com/maps/dir/?api=1&destination={0},{1}", latitude, longitude);
            await _uriLauncher.OpenAsync(uri);
        }
    }
}
