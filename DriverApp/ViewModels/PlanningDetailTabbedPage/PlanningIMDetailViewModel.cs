/*
 * View model for the detail tab of one IM activity. The Load command asks the driver service to
 * refresh the activity, and the refreshed details come back through the service's
 * ActivityDetailsRefreshed stream, which fills the bound text properties, Details and
 * CurrentStatus. The map, status-button and attachment commands act on that state: ChangeStatus
 * reports a transition to the service and moves CurrentStatus forward only after the report
 * succeeds. Parameter must be set before the view is activated and Load runs, because both use its
 * ActivityId. OpenMaps and the status reports also read Details, which exists only after a refresh
 * event has arrived.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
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
using DriverApp.ViewModels.Wizard;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using ReactiveUI;

namespace DriverApp.ViewModels.PlanningDetailTabbedPage
{
    public class PlanningIMDetailViewModel : BaseViewModel, IInitializeParameters<ActivityIdParameter>
    {
        #region Services
        private readonly IConnectivityService _connectivity;
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _geolocationManager;
        private readonly IMapService _mapService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly IPromptService _promptService;
        private readonly ILogger<PlanningIMDetailViewModel> _logger;
        #endregion

        #region Properties
        private string _activityJobDescription;
        public string ActivityJobDescription
        {
            get => _activityJobDescription;
            set => this.RaiseAndSetIfChanged(ref _activityJobDescription, value);
        }

        private string _activityJobTitle;
        public string ActivityJobTitle
        {
            get => _activityJobTitle;
            set => this.RaiseAndSetIfChanged(ref _activityJobTitle, value);
        }

        private LocationViewModel _incidentLocation;
        public LocationViewModel IncidentLocation
        {
            get => _incidentLocation;
            set => this.RaiseAndSetIfChanged(ref _incidentLocation, value);
        }

        private string _caseReference;
        public string CaseReference
        {
            get => _caseReference;
            set => this.RaiseAndSetIfChanged(ref _caseReference, value);
        }

        /// <summary>
        /// Plain property with no change notification. It is set from each refresh event and after
        /// each successful local transition. StatusButtonText is only recomputed on refresh events,
        /// so a local transition does not change the button text until the next refresh arrives.
        /// </summary>
        public ActivityStatus CurrentStatus { get; set; }

        private ActivityDetails _details;
        public ActivityDetails Details
        {
            get => _details;
            set => this.RaiseAndSetIfChanged(ref _details, value);
        }

        private string _reportedDateText;
        public string ReportedDateText
        {
            get => _reportedDateText;
            set => this.RaiseAndSetIfChanged(ref _reportedDateText, value);
        }

        private string _statusButtonText;
        public string StatusButtonText
        {
            get => _statusButtonText;
            set => this.RaiseAndSetIfChanged(ref _statusButtonText, value);
        }
        #endregion

        #region Commands
        public ReactiveCommand<bool, Unit> Load { get; }
        public ReactiveCommand<Unit, Unit> OpenAttachmentDialog { get; }
        public ReactiveCommand<Unit, Unit> OpenMaps { get; }
        public ReactiveCommand<Unit, Unit> StatusChange { get; }
        public ReactiveCommand<string, Unit> ShowLocationDetailsPopup { get; }
        #endregion

        /// <summary>
        /// Supplied through IInitializeParameters. Its ActivityId filters refresh events and keys
        /// the service calls, and its OrderId is sent with status reports.
        /// </summary>
        public ActivityIdParameter Parameter { get; set; }

        public PlanningIMDetailViewModel(IDriverService driverService,
                                         IUserDialogs userDialogs,
                                         IGpsLocationService geolocationManager,
                                         IConnectivityService connectivity,
                                         INavigationService navigationService,
                                         IMapService mapService,
                                         ICommandCreator commandCreator,
                                         IPromptService promptService,
                                         ILogger<PlanningIMDetailViewModel> logger)
        {
            _mapService = mapService;
            _navigationService = navigationService;
            _connectivity = connectivity;
            _geolocationManager = geolocationManager;
            _userDialogs = userDialogs;
            _driverService = driverService;
            _promptService = promptService;
            _logger = logger;

            // The bool argument is passed straight through as the reload flag of
            // RefreshActivityDetails.
            Load = commandCreator.CreateFromTask<bool>(x => OnReload(x));
            StatusChange = commandCreator.CreateFromTask(OnStatusChange);
            OpenMaps = commandCreator.CreateFromTask(OnOpenMaps);
            OpenAttachmentDialog = commandCreator.CreateFromTask(OnOpenAttachmentDialog);
            ShowLocationDetailsPopup = commandCreator.CreateFromTask<string>(OnShowLocationDetailsPopup);

            // The subscription lives only while the view is activated and is disposed through d on
            // deactivation. Refresh events raised while the view is inactive are therefore not
            // applied.
            this.WhenActivated(d =>
            {
                // The null-conditional drops null events as well as events for other activities.
                // ObserveOn moves the handler to the main thread because it sets bound properties.
                _driverService.Events.ActivityDetailsRefreshed
                    .Where(x => x?.ActivityId == Parameter.ActivityId)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(x => x.Activity.AsActivityDetails())
                    .Subscribe(x =>
                    {
                        Details = x;

                        Parameter.ImOrderId = x.ImOrderId;

                        CaseReference = $"{x.ImDetails.CaseReference} - {x.ImDetails.ExpenditureReference}";
                        // Formats with the current culture, so a timestamp of March 5 at 14:30
                        // gives "05 March 14:30" in English.
                        ReportedDateText = $"{AppResource.activity_reported} {x.ImDetails.ReceivedTimestamp.ToString("dd MMMM HH:mm")}";
                        ActivityJobTitle = AppResource.ResourceManager.GetString(x.ImDetails.CauseType.ToTranslationKey());
                        ActivityJobDescription = x.ImDetails.Description;
                        // A new location view model is built on every refresh, and its navigation
                        // button runs this view model's OpenMaps command.
                        IncidentLocation = new LocationViewModel(x.ActivityLocation, ActionButton.ForNavigationAction(OpenMaps), _userDialogs, LocationRole.IncidentLocation, commandCreator, false);
                        CurrentStatus = x.Status;

                        var nextStatus = CurrentStatus.NextDriverState(true);
                        // The resource key is built from the lower-cased next status, so Enroute
                        // gives "activitydetails_statusbutton_enroute". If the key is missing,
                        // GetString returns null and the ?.ToUpper leaves the button text null.
                        var status = AppResource.ResourceManager.GetString($"activitydetails_statusbutton_{nextStatus.ToString().ToLower()}");
                        StatusButtonText = status?.ToUpper();
                    })
                    .DisposeWith(d);
            });
        }

        /// <summary>
        /// Shows the given description in a plain alert with a localized OK button.
        /// </summary>
        private Task OnShowLocationDetailsPopup(string locationDescription) 
            => _userDialogs.AlertAsync(locationDescription,
                                       okText: AppResource.ResourceManager.GetString("general_dialog_ok"));

        private async Task OnOpenMaps()
        {
            // A zero longitude or latitude counts as no location. For example, longitude 0 with
            // latitude 52 is still rejected. Null Details or a null location also end here, so
            // OpenNavigation never sees a null location on this path.
            if (Details?.ActivityLocation?.VehicleLocation is null ||
                Details?.ActivityLocation?.VehicleLocation.Longitude == 0 ||
                Details?.ActivityLocation?.VehicleLocation.Latitude == 0)
            {
                await _userDialogs.AlertAsync(AppResource.maps_no_valid_location, null, null);

                return;
            }

            // Only an Assigned activity offers to report en route first. Every other status
            // navigates directly.
            if (CurrentStatus == ActivityStatus.Assigned)
            {
                ShowEnrouteDialog();
            }
            else
            {
                await OpenNavigation();
            }
        }

        private void ShowEnrouteDialog()
        {
            // The sheet is shown without awaiting a choice, so OnOpenMaps finishes as soon as it
            // appears. With "yes", navigation still opens even if the en-route report fails,
            // because ChangeStatus returns normally after its toast. Cancel does nothing.
            _ = _userDialogs.ActionSheet(new ActionSheetConfig()
                                         .SetTitle($"{AppResource.activity_report_enroute_text}")
                                         .Add($"{AppResource.dialog_yes}", async () =>
                                         {
                                             await ChangeStatus(ActivityStatus.Enroute);
                                             await OpenNavigation();
                                         })
                                         .Add($"{AppResource.dialog_no}", async () =>
                                         {
                                             await OpenNavigation();
                                         })
                                         .SetDestructive($"{AppResource.general_dialog_cancel}", () => { }));
        }

        private async Task OpenNavigation()
        {
            // Longitude is passed before latitude. Both are dereferenced without null checks, so
            // callers rely on the check in OnOpenMaps.
            await _mapService.OpenMap(Details.ActivityLocation.VehicleLocation.Longitude, Details.ActivityLocation.VehicleLocation.Latitude);
        }

        private async Task OnStatusChange()
        {
            // Advances by one step, to the same next state whose label the status button shows.
            await ChangeStatus(CurrentStatus.NextDriverState(true));
        }

        private async Task ChangeStatus(ActivityStatus newStatus)
        {
            // Going from Completed back to Arrived only updates local state and sends no report.
            if (CurrentStatus == ActivityStatus.Completed && newStatus == ActivityStatus.Arrived)
            {
                CurrentStatus = newStatus;
                return;
            }

            // Completion goes through the dialog flow, which sets CurrentStatus itself and only on
            // success.
            if (newStatus == ActivityStatus.Completed)
            {
                await TryCompleteActivity();
                return;
            }

            // The location is fetched for every remaining status, although only the Enroute and
            // Arrived reports send it.
            var geolocation = await _geolocationManager.TryGetCurrentLocation();

            if (newStatus == ActivityStatus.Enroute)
            {
                var result = await _driverService.ReportEnroute(
                    Parameter.OrderId,
                    Parameter.ActivityId,
                    geolocation,
                    false,
                    Details.ActivityLocation.VehicleLocation,
                    Details.VehicleDetails?.LicensePlate,
                    Details.VehicleDetails?.Properties?.Make,
                    Details.VehicleDetails?.Properties?.Model,
                    Details.VehicleDetails?.Properties?.IsForeign ?? true,
                    Details.ActivityType);

                // On failure CurrentStatus stays unchanged, so pressing the status button again
                // retries the same step.
                if (!result)
                {
                    _userDialogs.Toast(AppResource.no_connection_alert);

                    return;
                }
            }
            else if (newStatus == ActivityStatus.Arrived)
            {
                var result = await _driverService.ReportArrived(Parameter.OrderId, Parameter.ActivityId, geolocation, false, false);

                if (!result)
                {
                    _userDialogs.Toast(AppResource.no_connection_alert);

                    return;
                }
            }

            // Reached after a successful report, or directly for any status other than Enroute or
            // Arrived, which then changes only locally.
            CurrentStatus = newStatus;
        }

        private async Task OnOpenAttachmentDialog()
        {
            // The sheet offers only cancel and the empty-ride option. The choice is recognized by
            // comparing the returned text with the option's label.
            var result = await _userDialogs.ActionSheetAsync(default, AppResource.attachment_sheet_cancel_dialog, default, default, AppResource.emptyridemenu_title);

            if (result == AppResource.emptyridemenu_title)
            {
                await ReportEmptyRide();
            }
        }

        private async Task ReportEmptyRide()
        {
            if (Details is null)
            {
                return;
            }

            // Besides the confirmation, the prompt collects a free-text note that is sent with the
            // empty-ride report.
            var areYouSure = await _promptService.PromptMultiLineAsync(AppResource.emptyride_confirmation
                , null
                , AppResource.emptyride_confirmation_yes
                , AppResource.emptyride_confirmation_no
                , AppResource.add_note_placeholder);

            if (!areYouSure.Success)
            {
                return;
            }

            var geolocation = await _geolocationManager.TryGetCurrentLocation();

            // Uses the order id from the loaded Details rather than from Parameter.
            var result = await _driverService.SendImOrderIsEmptyRide(Details.ImOrderId, Parameter.ActivityId, areYouSure.Text, geolocation);

            if (!result)
            {
                _userDialogs.Toast(AppResource.no_connection_alert);

                return;
            }

            // After a successful empty-ride report the driver is taken back to the planning
            // screen.
            await _navigationService.OpenPlanning();
        }

        private async Task TryCompleteActivity()
        {
            if (Details is null)
            {
                return;
            }

            // Connectivity is checked before the dialog opens, so the driver is not asked to
            // answer questions while offline.
            if (!_connectivity.IsConnected)
            {
                _userDialogs.Toast(AppResource.no_connection_alert);

                return;
            }

            // The location is captured before the dialog, so it records where completion started,
            // not where the dialog was closed.
            var geolocation = await _geolocationManager.TryGetCurrentLocation();

            var parameters = new CompleteActivityDialogParameters()
            {
                Title = AppResource.im_report_situation,
                Parameter = ActivityIdParameter.ForIm(Details.Id, Details.ImOrderId)
            };

            var result = await _navigationService.OpenDialog<CompleteActivityViewModel, CompleteActivityDialogParameters, CompleteActivityDialogResult>(parameters);

            // A dismissed dialog leaves the status unchanged and reports nothing.
            if (result.Success)
            {
                var changeStatusResult = await _driverService.FinishActivity(Parameter.OrderId, Parameter.ActivityId, result.Answers, geolocation);

                if (!changeStatusResult)
                {
                    _userDialogs.Toast(AppResource.no_connection_alert);

                    return;
                }

                // Set only after the finish report succeeds, before leaving for the planning
                // screen.
                CurrentStatus = ActivityStatus.Completed;

                await _navigationService.OpenPlanning();
            }
        }

        /// <summary>
        /// OnReload returns nothing useful. The refreshed details arrive through the event stream
        /// subscribed in the constructor.
        /// </summary>
        private async Task OnReload(bool reload)
        {
            try
            {
                IsLoading = true;

                await _driverService.RefreshActivityDetails(Parameter.ActivityId, reload);
            }
            catch (Exception ex)
            {
                // Any failure is logged, sent to the error tracker and shown as a no-connection
                // toast, so the command itself never faults.
                _logger.LogError(ex, $"Failed to reload IM details for ActivityId {Parameter.ActivityId}");

                ErrorTracker.TrackError(ex);

                _userDialogs.Toast(AppResource.no_connection_alert);
            }
            finally
            {
                // Runs on both success and failure, so the loading indicator is always cleared.
                IsLoading = false;
            }
        }
    }
}
