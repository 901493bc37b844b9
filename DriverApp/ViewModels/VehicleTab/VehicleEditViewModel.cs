/*
 * Backs a dialog that edits a vehicle's type and drive shaft and then saves them. Setting
 * Parameter loads the details and picks the matching entries from the two fixed option lists. The
 * save command writes the picked entries back into the details and sends them with the current
 * location and the order and activity ids. It closes the dialog with an Ok result only when the
 * service reports success. Cancel closes the dialog with a Cancel result without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Models.VehiclePage;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using DriverApp.Resources.Localization;


namespace DriverApp.ViewModels.VehicleTab
{
    public class VehicleEditViewModel
        : BaseViewModel,
            IDialog<VehicleEditParameter, DialogResult>
    {
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _geolocationManager;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<VehicleEditViewModel> _logger;

        public ReactiveCommand<Unit, Unit> SaveVehicleDetails { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        /// <summary>
        /// These fixed lists feed the pickers. Parameter finds the selected entry in them by enum
        /// value, so a value with no entry here leaves its picker empty.
        /// </summary>
        public IReadOnlyList<DriveShaftItem> DriveShaftList { get; } = new List<DriveShaftItem>
        {
            new DriveShaftItem(DriveShaft.DriveShaftUnknown, AppResource.vehicle_properties_driveshaft_unknown),
            new DriveShaftItem(DriveShaft.DriveShaftAll, AppResource.vehicle_properties_driveshaft_all),
            new DriveShaftItem(DriveShaft.DriveShaftFront, AppResource.vehicle_properties_driveshaft_front),
            new DriveShaftItem(DriveShaft.DriveShaftRear, AppResource.vehicle_properties_driveshaft_rear)
        };

        public IReadOnlyList<VehicleTypeItem> VehicleTypeList { get; } = new List<VehicleTypeItem>
        {
            new VehicleTypeItem(VehicleType.Light, AppResource.vehicle_light),
            new VehicleTypeItem(VehicleType.Heavy, AppResource.vehicle_heavy),
            new VehicleTypeItem(VehicleType.Bike, AppResource.vehicle_bike),
            new VehicleTypeItem(VehicleType.Scooter, AppResource.vehicle_scooter)
        };

        private VehicleEditParameter _parameter;
        private VehicleDetails _vehicleDetails;
        private DriveShaftItem _selectedDriveShaftItem;
        private VehicleTypeItem _selectedVehicleTypeItem;

        public VehicleDetails VehicleDetails
        {
            get => _vehicleDetails;
            private set => this.RaiseAndSetIfChanged(ref _vehicleDetails, value);
        }

        public DriveShaftItem SelectedDriveShaftItem
        {
            get => _selectedDriveShaftItem;
            set => this.RaiseAndSetIfChanged(ref _selectedDriveShaftItem, value);
        }

        public VehicleTypeItem SelectedVehicleTypeItem
        {
            get => _selectedVehicleTypeItem;
            set => this.RaiseAndSetIfChanged(ref _selectedVehicleTypeItem, value);
        }

        public VehicleEditParameter Parameter
        {
            get => _parameter;
            // VehicleDetails must be assigned before the two lookups, because they read it. When
            // Properties is null or its value has no entry, FirstOrDefault gives null and nothing
            // is selected. For example, a Type of Scooter selects the fourth VehicleTypeItem.
            set
            {
                _parameter = value;
                VehicleDetails = _parameter.VehicleDetails;
                SelectedVehicleTypeItem = VehicleTypeList.FirstOrDefault(x => x.VehicleType == VehicleDetails?.Properties?.Type);
                SelectedDriveShaftItem = DriveShaftList.FirstOrDefault(x => x.DriveShaft == VehicleDetails?.Properties?.DriveShaft);
            }
        }

        /// <summary>
        /// RunContinuationsAsynchronously keeps code that awaits the dialog result from running
        /// inline on the thread that completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public VehicleEditViewModel(INavigationService navigationService, IDriverService driverService, IGpsLocationService geolocationManager, IUserDialogs userDialogs, ICommandCreator commandCreator, ILogger<VehicleEditViewModel> logger)
        {
            _navigationService = navigationService;
            _userDialogs = userDialogs;
            _logger = logger;
            _geolocationManager = geolocationManager;
            _driverService = driverService;

            SaveVehicleDetails = commandCreator.CreateFromTask(OnSaveVehicleDetails);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }

        private async Task OnSaveVehicleDetails()
        {
            var location = await _geolocationManager.TryGetCurrentLocation();

            // The picked items are written into the same VehicleDetails object that came in
            // through Parameter. The change is therefore visible to the caller before the save
            // result is known. This step is skipped when Properties is null.
            if (VehicleDetails?.Properties != null)
            {
                VehicleDetails.Properties.Type = _selectedVehicleTypeItem.VehicleType;
                VehicleDetails.Properties.DriveShaft = _selectedDriveShaftItem.DriveShaft;
            }

            try
            {
                bool locationuccessfullyUpdated = await _driverService.SaveVehicleInformation(Parameter.Parameter.OrderId, Parameter.Parameter.ActivityId, VehicleDetails, location);
                // Only a true result shows the success toast and closes the dialog. False falls
                // through to the failure alert below, and the dialog stays open.
                if (locationuccessfullyUpdated)
                {
                    _userDialogs.Toast(AppResource.vehicle_edit_toast_save_success);
                    await _navigationService.CloseDialog(this, DialogResult.Ok());
                    return;
                }
            }
            catch (ApiException exception)
            {
                // Only ApiException is caught here; it is logged and tracked, and then the same
                // failure alert is shown. Other exceptions leave this method.
                _logger.LogError(exception, "Failed to save vehicle details");
                ErrorTracker.TrackError(exception);
            }

            await _userDialogs.AlertAsync(AppResource.checklist_edit_toast_save_failed);
        }

        private Task OnCancel() => _navigationService.CloseDialog(this, DialogResult.Cancel());
    }
}
