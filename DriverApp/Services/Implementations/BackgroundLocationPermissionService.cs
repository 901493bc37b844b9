using DriverApp.Resources.Localization;
using DriverApp.Services.Interfaces;
using System.Threading.Tasks;
using Xamarin.Essentials;

using Acr.UserDialogs;

namespace DriverApp.Services.Implementations
{
    public class BackgroundLocationPermissionService : IBackgroundLocationPermissionService
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IPermissionService _permissionService;
        private readonly ISettingsService _settingsService;
        private readonly IDevicePlatformChecker _devicePlatformChecker;
        private readonly IMainThreadService _mainThreadService;

        public BackgroundLocationPermissionService(IUserDialogs userDialogs,
            IPermissionService permissionService,
            ISettingsService settingsService,
            IDevicePlatformChecker devicePlatformChecker,
            IMainThreadService mainThreadService)
        {
            _userDialogs = userDialogs;
            _permissionService = permissionService;
            _settingsService = settingsService;
            _devicePlatformChecker = devicePlatformChecker;
            _mainThreadService = mainThreadService;
        }

        private async Task ShowBackgroundLocationDialogIfNeeded()
        {
            // In API 30 the user is taken to the app settings page 
            // and has to tap 'Allow all the time'.
            // Since this setting can't be set programmatically we show this message 
            // to inform the user what they need to do to allow background location.
            if (!_devicePlatformChecker.IsAndroid)
            {
                return;
            }

            if (_settingsService.HasSeenBackgroundLocationDialog)
            {
                return;
            }

            // The user dialogs library shows the alert dialog modally.
            await _userDialogs.AlertAsync(AppResource.permission_dialog_background_location, AppResource.permission_dialog_background_location_title, AppResource.general_dialog_ok);
            // Set only after the alert is dismissed. If AlertAsync fails, the flag stays false and
            // the dialog is shown again next time.
            _settingsService.HasSeenBackgroundLocationDialog = true;
        }

        /// <summary>
        /// Returns true even when only when-in-use location is granted, because a refused always
        /// request falls back to the when-in-use status.
        /// </summary>
        public async Task<bool> UserAllowsBackgroundLocationPermission()
        {
            // The explanation comes first so the user knows to pick 'Allow all the time' before
            // the system request opens.
            await ShowBackgroundLocationDialogIfNeeded();

            // Xamarin.Essentials requires permission requests to run on the main thread.
            var status = await _mainThreadService.InvokeOnMainThreadAsync(() => _permissionService.RequestAsync<Permissions.LocationAlways>());
            if (status != PermissionStatus.Granted)
            {
                // CheckStatusAsync never prompts, so no second system dialog appears here.
                status = await _permissionService.CheckStatusAsync<Permissions.LocationWhenInUse>();
            }

            return status == PermissionStatus.Granted;
        }
    }
}
