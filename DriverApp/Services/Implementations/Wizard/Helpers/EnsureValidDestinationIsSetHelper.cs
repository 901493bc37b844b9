/*
 * Makes sure an activity has a destination, returning true when one already exists or has just
 * been saved. It reloads the activity details and, if no destination is set, asks the driver to
 * confirm adding one. It then opens the location edit dialog and sends the chosen address,
 * together with the device's current location, to the driver service. Every failed or declined
 * step returns false, and failed requests also show a connection toast.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DriverApp.Models;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.ViewModels;
using Microsoft.Extensions.Logging;

namespace DriverApp.Services.Implementations.Wizard.Helpers
{
    public class EnsureValidDestinationIsSetHelper
    {
        private readonly ActivityIdParameter _activityId;
        private readonly ILogger<WizardPageFactory> _logger;
        private readonly IUserDialogs _dialog;
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _locationManager;
        private readonly INavigationService _navigationService;

        public EnsureValidDestinationIsSetHelper(
            IDriverService driverService,
            IUserDialogs dialog,
            INavigationService navigationService,
            IGpsLocationService locationManager,
            ILogger<WizardPageFactory> logger,
            ActivityIdParameter activityId)
        {
            _driverService = driverService;
            _dialog = dialog;
            _navigationService = navigationService;
            _locationManager = locationManager;
            _activityId = activityId;
            _logger = logger;
        }

        public async Task<bool> Execute()
        {
            Domain.ActivityDetails activityDetails;
            try
            {
                // Only ApiException is caught here; other exceptions from the load reach the
                // caller.
                activityDetails = await _driverService.GetActivityDetails(_activityId.ActivityId, false);
            }
            catch (ApiException ex)
            {
                _logger.LogError(ex, $"Failed to load activity details for ActivityId {_activityId.ActivityId}");

                ErrorTracker.TrackError(ex);
                _dialog.Toast(AppResource.no_connection_alert);
                return false;
            }

            // A destination already present ends the check without any dialog.
            if (!(activityDetails.Destination is null))
            {
                // no need to do anything!
                return true;
            }

            var result = await _dialog.ConfirmAsync(
                AppResource.questions_no_destination_dialog_description,
                AppResource.questions_no_destination_dialog_title,
                AppResource.questions_no_destination_dialog_yes,
                AppResource.questions_no_destination_dialog_no);
            // Declining the confirmation returns false without opening the editor.
            if (!result)
            {
                return false;
            }

            // The dialog starts with no existing location and is marked as editing the destination
            // role. A null response, or one without Success, falls through to return false at the
            // end.
            var response = await _navigationService.OpenDialog<LocationEditDialogViewModel, EditAddressParameters, EditLocationResult>(
                new EditAddressParameters
                {
                    Location = null,
                    LocationRole = LocationRole.Destination
                });

            if (response?.Success == true)
            {
                var address = response.AddressModel;
                // This is the device's position, sent separately from the coordinate of the chosen
                // address.
                var coord = await _locationManager.TryGetCurrentLocation();
                var newAddress = new Domain.Address
                {
                    PostalCode = address.PostalCode,
                    HouseNumber = address.HouseNumber,
                    StreetName = address.StreetName,
                    City = address.City,
                    Country = address.Country,
                    CountryCode = address.CountryCode
                };


                Domain.Coordinate coordinate = null;
                // The address coordinate is sent only when both latitude and longitude are
                // present; otherwise null is passed.
                if (address.Latitude != null && address.Longitude != null)
                {
                    coordinate = new Domain.Coordinate
                    {
                        Latitude = address.Latitude.Value,
                        Longitude = address.Longitude.Value
                    };
                }

                var success = await _driverService.UpdateDestination(
                    _activityId.OrderId,
                    _activityId.ActivityId,
                    newAddress,
                    response.AddressModel.Name,
                    response.AddressModel.PlaceId,
                    coordinate,
                    coord,
                    response.AddressModel.EmailAddress
                );

                // A false result from the update is handled like a connection problem: a toast is
                // shown and false is returned.
                if (!success)
                {
                    _dialog.Toast(AppResource.no_connection_alert);
                    return false;
                }


                return true;
            }

            return false;
        }
    }
}
