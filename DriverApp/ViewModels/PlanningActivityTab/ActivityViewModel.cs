/*
 * Shows the details of one planning activity and offers the actions a driver can take on it. While
 * the view is active, it listens for activity-detail refresh events that match the parent's
 * activity id. Each matching event replaces the stored snapshot and rebuilds the bound text, the
 * phone contacts and the location view models. The commands read that stored snapshot: open the
 * map (optionally reporting en route first), dial a contact, show text popups, and edit the
 * destination. The destination edit sends the new address through the driver service. The flags
 * for interim location, destination and regular job are derived reactively from the properties
 * that the refresh sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.Helpers;
using DriverApp.Models;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using ReactiveUI;
using Splat;
using Address = DriverApp.Domain.Address;
using Coordinate = DriverApp.Domain.Coordinate;

namespace DriverApp.ViewModels.PlanningActivityTab
{
    /// <summary>
    /// Depends on ParentViewModel for the order and activity ids in Parameter and for ChangeStatus,
    /// so it only works once a parent with a parameter is attached.
    /// </summary>
    public class ActivityViewModel : TabViewModel
    {
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _gpsLocationService;
        private readonly IMapService _mapService;
        private readonly INavigationService _navigationService;
        private readonly IPhoneLauncherService _phoneLauncherService;
        private readonly IUserDialogs _userDialogs;
        private readonly ICommandCreator _commandCreator;
        private readonly ILogger<ActivityViewModel> _logger;

        /// <summary>
        /// Latest activity snapshot, replaced on every matching refresh event and null until the
        /// first one arrives; OnOpenMaps checks it for null, while the other readers use it
        /// directly.
        /// </summary>
        private ActivityDetails _activityDetails;

        private string _customerName;
        private string _executedBefore;

        private string _imDescription;

        private string _imTitle;

        private string _insuranceCompany;

        private string _jobDetailsSubTitle;

        private string _jobDetailsTitle;

        private string _licensePlate;
        private string _licensePlateDescription;

        private string _reported;

        private string _causeType;

        private JobActivityType _jobActivityType;

        /// <summary>
        /// Rebuilt as a new instance on every refresh by SetUiProperties.
        /// </summary>
        private LocationViewModel _incidentLocation;
        public LocationViewModel IncidentLocation
        {
            get => _incidentLocation;
            set => this.RaiseAndSetIfChanged(ref _incidentLocation, value);
        }

        /// <summary>
        /// True whenever InterimLocation is non-null, and recalculated each time that property
        /// changes.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _hasInterimLocation;
        public bool HasInterimLocation => _hasInterimLocation.Value;

        private LocationViewModel _interimLocation;
        public LocationViewModel InterimLocation
        {
            get => _interimLocation;
            set => this.RaiseAndSetIfChanged(ref _interimLocation, value);
        }

        private readonly ObservableAsPropertyHelper<bool> _hasDestination;
        public bool HasDestination => _hasDestination.Value;

        /// <summary>
        /// False only for RemovalOrder activities, the same case in which SetUiProperties skips
        /// building Destination.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _isRegularJob;
        public bool IsRegularJob => _isRegularJob.Value;

        private LocationViewModel _destination;
        public LocationViewModel Destination
        {
            get => _destination;
            set => this.RaiseAndSetIfChanged(ref _destination, value);
        }

        public string CustomerName
        {
            get => _customerName;
            set => this.RaiseAndSetIfChanged(ref _customerName, value);
        }

        public string ExecutedBefore
        {
            get => _executedBefore;
            set => this.RaiseAndSetIfChanged(ref _executedBefore, value);
        }

        public string ImDescription
        {
            get => _imDescription;
            set => this.RaiseAndSetIfChanged(ref _imDescription, value);
        }

        public string ImTitle
        {
            get => _imTitle;
            set => this.RaiseAndSetIfChanged(ref _imTitle, value);
        }

        public string InsuranceCompany
        {
            get => _insuranceCompany;
            set => this.RaiseAndSetIfChanged(ref _insuranceCompany, value);
        }

        public string JobDetailsSubTitle
        {
            get => _jobDetailsSubTitle;
            set => this.RaiseAndSetIfChanged(ref _jobDetailsSubTitle, value);
        }

        public string JobDetailsTitle
        {
            get => _jobDetailsTitle;
            set => this.RaiseAndSetIfChanged(ref _jobDetailsTitle, value);
        }

        public string LicensePlate
        {
            get => _licensePlate;
            set => this.RaiseAndSetIfChanged(ref _licensePlate, value);
        }

        public string LicensePlateDescription
        {
            get => _licensePlateDescription;
            set => this.RaiseAndSetIfChanged(ref _licensePlateDescription, value);
        }

        public ReactiveCommand<Unit, Unit> OpenDestinationEditDialog { get; }

        public string CauseType
        {
            get => _causeType;
            set => this.RaiseAndSetIfChanged(ref _causeType, value);
        }

        public JobActivityType JobActivityType
        {
            get => _jobActivityType;
            set => this.RaiseAndSetIfChanged(ref _jobActivityType, value);
        }

        public ReactiveCommand<Unit, Unit> OpenMaps { get; }

        public ReactiveCommand<ContactInfo, Unit> PhoneCall { get; }

        /// <summary>
        /// Cleared and refilled on each refresh instead of replaced, so a bound list keeps the same
        /// collection instance.
        /// </summary>
        public ObservableCollection<ContactInfo> PhoneNumbers { get; }

        public string Reported
        {
            get => _reported;
            set => this.RaiseAndSetIfChanged(ref _reported, value);
        }

        public ReactiveCommand<Unit, Unit> ShowImDetailsPopup { get; }

        public ReactiveCommand<Unit, Unit> ShowJobDetailsPopup { get; }

        public ActivityViewModel(
            IDriverService driverService,
            INavigationService navigationService,
            IGpsLocationService gpsLocationService,
            IUserDialogs userDialogs,
            IMapService mapService,
            IPhoneLauncherService phoneLauncherService,
            ICommandCreator commandCreator,
            ILogger<ActivityViewModel> logger)
        {
            _phoneLauncherService = phoneLauncherService;
            _userDialogs = userDialogs;
            _gpsLocationService = gpsLocationService;
            _mapService = mapService;
            _driverService = driverService;
            _navigationService = navigationService;
            _commandCreator = commandCreator;
            _logger = logger;

            PhoneNumbers = new ObservableCollection<ContactInfo>();

            OpenDestinationEditDialog = commandCreator.CreateFromTask(OnOpenDestinationEditDialog);
            OpenMaps = commandCreator.CreateFromTask(OnOpenMaps);
            PhoneCall = commandCreator.CreateFromTask<ContactInfo>(OnPhoneCall);
            ShowJobDetailsPopup = commandCreator.CreateFromTask(OnShowJobDetailsPopup);
            ShowImDetailsPopup = commandCreator.CreateFromTask(OnShowImDetailsPopup);

            // The subscription lives only while the view is active; disposing d on deactivation
            // ends it together with anything else registered on d.
            this.WhenActivated(
                d =>
                {
                    // The x?. check drops null events, and the id comparison reads
                    // ParentViewModel.Parameter again for each event, so events for other
                    // activities are ignored.
                    _driverService.Events.ActivityDetailsRefreshed
                                  .Where(x => x?.ActivityId == ParentViewModel.Parameter.ActivityId)
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Subscribe(
                                      x =>
                                      {
                                          _activityDetails = x.Activity.AsActivityDetails();
                                          SetUiProperties();
                                          // Each refresh's new location view models are registered
                                          // on the activation disposable, so they are disposed
                                          // when the view deactivates; instances from earlier
                                          // refreshes stay registered until then as well.
                                          IncidentLocation.DisposeWith(d);
                                          InterimLocation?.DisposeWith(d);
                                          Destination?.DisposeWith(d);
                                      })
                                  .DisposeWith(d);
                });

            // These helpers start from the current property values, so the flags are correct
            // before the first refresh: false, false and true for a default JobActivityType that
            // is not RemovalOrder.
            _hasInterimLocation = this.WhenAnyValue(x => x.InterimLocation)
                                      .Select(x => x != null)
                                      .ToProperty(this, x => x.HasInterimLocation);
            _hasDestination = this.WhenAnyValue(x => x.Destination)
                                  .Select(x => x != null)
                                  .ToProperty(this, x => x.HasDestination);
            _isRegularJob = this.WhenAnyValue(x => x.JobActivityType)
                                .Select(x => x != JobActivityType.RemovalOrder)
                                .ToProperty(this, x => x.IsRegularJob);
        }

        /// <summary>
        /// Shows the description with no title and a localized OK button.
        /// </summary>
        private Task OnShowImDetailsPopup()
        {
            return _userDialogs.AlertAsync(ImDescription, null, AppResource.ResourceManager.GetString("general_dialog_ok"));
        }

        private Task OnShowJobDetailsPopup()
        {
            return _userDialogs.AlertAsync(JobDetailsSubTitle, null, AppResource.ResourceManager.GetString("general_dialog_ok"));
        }

        private async Task OnPhoneCall(ContactInfo contactInfo)
        {
            // A null, empty or whitespace number returns silently without opening the dialer.
            if (string.IsNullOrWhiteSpace(contactInfo.Phonenumber))
            {
                // Nothing to call
                return;
            }

            try
            {
                await _phoneLauncherService.LaunchPhoneDialer(contactInfo.Phonenumber);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to launch phone dialer");
                ErrorTracker.TrackError(ex);

                await _userDialogs.AlertAsync(AppResource.activity_alert_phonedialer_wrongvalue);
            }
        }

        private async Task OnOpenMaps()
        {
            // A missing location, or either coordinate equal to exactly 0, counts as invalid. For
            // example, latitude 52.1 with longitude 0 shows the alert and opens no map.
            if (_activityDetails?.ActivityLocation?.VehicleLocation == null || _activityDetails.ActivityLocation?.VehicleLocation.Longitude == 0 || _activityDetails.ActivityLocation?.VehicleLocation.Latitude == 0)
            {
                await _userDialogs.AlertAsync(AppResource.maps_no_valid_location);
            }
            else if (_activityDetails.Status == ActivityStatus.Assigned && _activityDetails.ActivityType != JobActivityType.DetailSalesOrder)
            {
                ShowEnrouteDialog();
            }
            else
            {
                await OpenNavigation();
            }
        }

        /// <summary>
        /// ActionSheet is not awaited, so OnOpenMaps finishes before the driver picks an option.
        /// Yes reports en route and then navigates, No only navigates, and Cancel does neither.
        /// </summary>
        private void ShowEnrouteDialog()
        {
            _userDialogs.ActionSheet(new ActionSheetConfig()
                .SetTitle(AppResource.activity_report_enroute_text)
                .Add(AppResource.dialog_yes, async () =>
                {
                    await ReportEnroute();
                    await OpenNavigation();
                })
                .Add(AppResource.dialog_no, async () =>
                {
                    await OpenNavigation();
                })
                .SetDestructive(AppResource.general_dialog_cancel));
        }

        private async Task ReportEnroute()
        {
            // The status change is delegated to the parent view model, which owns the activity
            // status.
            await ParentViewModel.ChangeStatus(ActivityStatus.Enroute);
        }

        private async Task OpenNavigation()
        {
            // Passes longitude before latitude, in that order, to OpenMap.
            await _mapService.OpenMap(_activityDetails.ActivityLocation.VehicleLocation.Longitude, _activityDetails.ActivityLocation.VehicleLocation.Latitude);
        }

        private async Task OnOpenDestinationEditDialog()
        {
            // The dialog is prefilled with the current destination location and email; if there is
            // no destination, both are passed as null.
            var result = await _navigationService.OpenDialog<LocationEditDialogViewModel, EditAddressParameters, EditLocationResult>(
                             new EditAddressParameters
                             {
                                 Location = _activityDetails.Destination?.VehicleLocation,
                                 EmailAddress = _activityDetails.Destination?.Email,
                                 LocationRole = LocationRole.Destination
                             });

            // A null result or an unsuccessful one ends the command without any update.
            if (result?.Success ?? false)
            {
                var address = result.AddressModel;
                var userPosition = await _gpsLocationService.TryGetCurrentLocation();
                var updatedAddress = new Address
                {
                    PostalCode = address.PostalCode,
                    HouseNumber = address.HouseNumber,
                    StreetName = address.StreetName,
                    City = address.City,
                    Country = address.Country,
                    CountryCode = address.CountryCode
                };

                Coordinate coordinate = null;

                // A coordinate is sent only when both latitude and longitude are present; if
                // either is missing, null is passed instead.
                if (address.Latitude.HasValue)
                {
                    if (address.Longitude.HasValue)
                    {
                        coordinate = new Coordinate
                        {
                            Latitude = (double)address.Latitude,
                            Longitude = (double)address.Longitude
                        };
                    }
                }

                // The result is only a success flag, and a false value shows a no-connection
                // toast. The location view models are not touched here and change only when
                // SetUiProperties runs on a refresh.
                var success = await _driverService.UpdateDestination(
                                  ParentViewModel.Parameter.OrderId,
                                  ParentViewModel.Parameter.ActivityId,
                                  updatedAddress,
                                  result.AddressModel.Name,
                                  result.AddressModel.PlaceId,
                                  coordinate,
                                  userPosition,
                                  result.AddressModel.EmailAddress);

                if (!success)
                {
                    _userDialogs.Toast(AppResource.no_connection_alert);
                }
            }
        }

        /// <summary>
        /// Rebuilds every bound value from _activityDetails. It relies on the commands created in
        /// the constructor, because the location buttons wrap OpenMaps and
        /// OpenDestinationEditDialog.
        /// </summary>
        private void SetUiProperties()
        {
            PhoneNumbers.Clear();
            PhoneNumbers.AddRange(_activityDetails.Contacts);

            // State keys are translated through the resources, and a key for which GetString
            // returns null is shown as it is. For example, the keys "4x4" and "vehicle_leakage"
            // give "4x4 | " followed by the leakage text when "4x4" has no resource entry.
            var vehicleStateDetails = string.Join(" | ", GetVehicleStateDetails(_activityDetails.VehicleDetails)
                                                            .Select(
                                                                d =>
                                                                {
                                                                    return AppResource.ResourceManager.GetString(d) ?? d;
                                                                }));

            LicensePlateDescription = GetLicensePlateDescription(_activityDetails.VehicleDetails, vehicleStateDetails);
            LicensePlate = LicensePlateFormatter.TryFormat(
                _activityDetails.VehicleDetails?.LicensePlate,
                _activityDetails.VehicleDetails?.Properties?.IsForeign);
            // Without ImDetails, ImTitle and ImDescription keep whatever an earlier refresh set.
            if (_activityDetails.ImDetails != null)
            {
                ImTitle = _activityDetails.ImDetails.CaseReference + " - " + _activityDetails.ImDetails.ExpenditureReference;
                ImDescription = _activityDetails.ImDetails.Description;
            }

            // The incident location gets a navigation button bound to OpenMaps and is the only
            // location built with the final true argument.
            var locationButton = ActionButton.ForNavigationAction(OpenMaps);

            IncidentLocation = new LocationViewModel(
                _activityDetails.ActivityLocation,
                locationButton,
                _userDialogs,
                LocationRole.IncidentLocation,
                _commandCreator,
                true);

            // For RemovalOrder activities Destination is not assigned, so it keeps its previous
            // value, which is null before any refresh has built one.
            if (_activityDetails.ActivityType != JobActivityType.RemovalOrder)
            {
                Destination = new LocationViewModel(
                    _activityDetails.Destination,
                    ActionButton.ForEditAction(OpenDestinationEditDialog),
                    _userDialogs,
                    LocationRole.Destination,
                    _commandCreator);
            }

            // Reset first so that the interim location disappears when a refresh no longer
            // qualifies. Only the first interim location is shown, and only if it has a
            // VehicleLocation.
            InterimLocation = null;
            if (_activityDetails.ActivityType != JobActivityType.DetailSalesOrder &&
                _activityDetails.JobType != JobType.StandardOrder &&
                _activityDetails.JobType != JobType.MechanicStandby &&
                _activityDetails.InterimLocations != null &&
                _activityDetails.InterimLocations.Any())
            {
                var interimLocation = _activityDetails.InterimLocations.FirstOrDefault();
                if (interimLocation?.VehicleLocation != null)
                {
                    InterimLocation = new LocationViewModel(
                        interimLocation,
                        null,
                        _userDialogs,
                        LocationRole.InterimLocation,
                        _commandCreator);
                }
            }

            // The title comes from the job type's translation key and is null when no resource
            // matches.
            JobDetailsTitle = AppResource.ResourceManager.GetString(_activityDetails.JobType.ToTranslationKey());
            JobDetailsSubTitle = _activityDetails.DetailDescription;

            CustomerName = _activityDetails.CustomerName;
            // The separator is always added, so a missing label gives text such as "name / ".
            InsuranceCompany = _activityDetails.InsuranceCompanyName + " / " + _activityDetails.InsuranceCompanyLabel;

            // A null ReportedAt leaves just the label and a trailing space. Otherwise the
            // culture-aware format gives text such as "05 March 14:30" in English; "t" below is
            // the culture's short time pattern.
            Reported = AppResource.activity_reported + " " + _activityDetails.ReportedAt?.ToString("dd MMMM HH:mm", CultureInfo.CurrentCulture);
            ExecutedBefore = AppResource.activity_execute_before + " " + _activityDetails.ExecuteBefore?.ToString("t", CultureInfo.CurrentCulture);

            CauseType = _activityDetails.CauseType;

            // Set last; this change also updates IsRegularJob through its WhenAnyValue pipeline.
            JobActivityType = _activityDetails.ActivityType;
        }

        /// <summary>
        /// Builds "Make Model Color (Year)", followed by a new line and the state details. For
        /// example, make "X", no model, color "red", year 2015 and state "4x4" give "X red (2015)"
        /// and then "4x4" on the next line. The final Trim removes the leading space when the make
        /// is missing, and the leading new line when only state details exist.
        /// </summary>
        private static string GetLicensePlateDescription(VehicleDetails vehicleDetails, string vehicleStateDetails)
        {
            if (vehicleDetails == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(vehicleDetails?.Properties?.Make))
            {
                sb.Append(vehicleDetails.Properties.Make);
            }

            if (!string.IsNullOrWhiteSpace(vehicleDetails?.Properties?.Model))
            {
                sb.Append($" {vehicleDetails.Properties.Model}");
            }

            if (!string.IsNullOrWhiteSpace(vehicleDetails?.Properties?.Color))
            {
                sb.Append($" {vehicleDetails.Properties.Color}");
            }

            if (vehicleDetails?.Properties?.YearOfManufacture != null)
            {
                sb.Append(" (");
                sb.Append(vehicleDetails.Properties.YearOfManufacture);
                sb.Append(")");
            }

            if (!string.IsNullOrWhiteSpace(vehicleStateDetails))
            {
                sb.AppendLine();
                sb.Append(vehicleStateDetails);
            }

            return sb.ToString().Trim();
        }

        /// <summary>
        /// Lazily yields resource keys, or literal labels, in a fixed order. Every check is
        /// null-safe, so null details give an empty sequence.
        /// </summary>
        private static IEnumerable<string> GetVehicleStateDetails(VehicleDetails vehicleDetails)
        {
            if (vehicleDetails?.Properties?.DriveShaft == DriveShaft.Both)
            {
                yield return "4x4";
            }

            if (vehicleDetails?.State?.IsLocatedInWater ?? false)
            {
                yield return "vehicle_located_in_water";
            }

            if (vehicleDetails?.State?.IsSteeringWheelLocked ?? false)
            {
                yield return "vehicle_steering_wheel_locked";
            }

            // Only an explicit false matches here; an unknown (null) rollable state yields
            // nothing.
            if (vehicleDetails?.State?.IsRollable == false)
            {
                yield return "vehicle_not_rollable";
            }

            if (vehicleDetails?.State?.HasTrailer ?? false)
            {
                yield return "vehicle_has_trailer";
            }

            if (vehicleDetails?.State?.HasBikeCarrier ?? false)
            {
                yield return "vehicle_has_bike_carrier";
            }

            if (vehicleDetails?.State?.HasRoofBox ?? false)
            {
                yield return "vehicle_has_roof_box";
            }

            if (vehicleDetails?.State?.Leakage ?? false)
            {
                yield return "vehicle_leakage";
            }

            if (vehicleDetails?.Properties?.IsElectric ?? false)
            {
                yield return "EV";
            }

            if (vehicleDetails?.Properties?.IsTrailer ?? false)
            {
                yield return "vehicle_is_trailer";
            }
        }
    }
}
