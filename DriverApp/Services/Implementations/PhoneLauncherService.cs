/*
 * Opens the platform phone dialer for a number. When the device has no dialer, it logs the
 * exception, sends it to error tracking and shows a localized alert instead of letting the
 * exception escape.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;

namespace DriverApp.Services.Implementations
{
    public class PhoneLauncherService : IPhoneLauncherService
    {
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<PhoneLauncherService> _logger;

        public PhoneLauncherService(IUserDialogs userDialogs, ILogger<PhoneLauncherService> logger)
        {
            _userDialogs = userDialogs;
            _logger = logger;
        }

        public async Task LaunchPhoneDialer(string number)
        {
            try
            {
                // Only FeatureNotSupportedException is handled here; any other exception from
                // PhoneDialer.Open propagates to the caller.
                PhoneDialer.Open(number);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                _logger.LogError(fnsEx, "Phone dialer not supported");
                ErrorTracker.TrackError(fnsEx);
                await _userDialogs.AlertAsync(AppResource.phone_dialer_not_supported);
            }
        }
    }
}
