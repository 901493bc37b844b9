/*
 * Wraps one NightPlanningItem for a row of the night planning list, turning model fields into
 * translated labels, local times, validation rows and button visibility flags. A null model marks
 * a separator row: the constructor stops right after storing it, so the texts, warnings and
 * commands stay unset. The three commands open the assign dialog, accept the order through the
 * night planning service, or offer to open the order's web app page in the browser.
 */
using Acr.UserDialogs;
using DriverApp.Helpers;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Commands;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DriverApp.ViewModels.Validation;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DriverApp.ViewModels.NightPlanning
{
    public class NightPlanningListItemViewModel : ReactiveObject
    {
        private readonly NightPlanningItem _model;
        private readonly INavigationService _navigationService;
        private readonly INightPlanningService _nightPlanningService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<NightPlanningViewModel> _logger;

        public string OrderType { get;}
        public string OrderTypeTranslated { get; }
        public string OrderStatusTranslated { get; }
        /// <summary>
        /// The stored timestamps are converted to the device's local time before being shown as
        /// short time strings.
        /// </summary>
        public string TimestampCreatedFormatted  => _model.TimestampCreated.ToLocalTime().DateTime.ToShortTimeString();
        public string TimestampAssignedFormatted  => _model.TimestampAssignedAt.ToLocalTime().DateTime.ToShortTimeString();
        public string OrderNote  => _model.OrderNote;
        public string LocationDescription => _model.LocationDescription;
        public IList<ValidationListItemViewModel> ValidationWarnings { get; }
        public string Customer => _model.CustomerName;
        public string AcceptButtonText { get; }
        public bool AcceptButtonVisible { get; }
        public string AssignButtonText { get; }
        public bool AssignButtonVisible { get; }
        public string ReassignButtonText { get; }
        public bool ReassignButtonVisible { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenAssignModal { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AcceptOrder { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenContextDialog { get; }
        public Uri WebAppUrl => _model.WebAppUrl;
        public bool HasValidationWarnings => ValidationWarnings.Count > 0;
        public string CauseType => _model.CauseType;
        public string DriverName => _model.DriverName;
        public string DriverPhone => _model.DriverPhone;
        public string FormattedLicensePlate { get; }
        public string VehicleDescription { get; }
        /// <summary>
        /// An order counts as an IM order when it has an ImOrderId but no OrderId yet.
        /// </summary>
        public bool IsImOrder =>  _model.ImOrderId != null && _model.OrderId == null;
        public bool IsDriverAssigned => _model.AssignedDriverId != null;
        public bool IsCharterAssigned => _model.AssignedCharterId != null;
        public bool IsAssigned => IsDriverAssigned || IsCharterAssigned;
        
        public string AssignedDriverName  => _model.AssignedDriverName;
        /// <summary>
        /// For example, fleet number 12 and plate AB-12 give "(12) AB-12".
        /// </summary>
        public string AssignedTowingVehicleDescription => $"({_model.AssignedTowingVehicleFleetnumber}) {_model.AssignedTowingVehicleLicensePlate}";
        public string AssignedTowingVehicleType => _model.AssignedTowingVehicleType;
        public string AssignedCharterName => _model.AssignedCharterName;
        public bool ShowDriverDetails => !string.IsNullOrWhiteSpace(_model.DriverName) || !string.IsNullOrWhiteSpace(_model.DriverPhone);
        public bool IsSeperator => _model == null;
        public NightPlanningListItemViewModel(
            NightPlanningItem model,
            INavigationService navigationService,
            INightPlanningService nightPlanningService,
            IUserDialogs userDialogs,
            ICommandCreator commandCreator,
            ILogger<NightPlanningViewModel> logger)
        {
            _model = model;
            // A separator keeps every other member at its default, and members that read _model
            // cannot be used on it.
            if (IsSeperator)
                return;
            
            _navigationService = navigationService;
            _nightPlanningService = nightPlanningService;
            _userDialogs = userDialogs;
            _logger = logger;
            OrderType = model.OrderType;
            // The resource key is the lowercased order type, for example "Tow" gives
            // "ordertype_tow". A missing resource leaves the label null.
            OrderTypeTranslated = AppResource.ResourceManager.GetString($"ordertype_{_model.OrderType.ToLowerInvariant()}");
            // A null status gives the key "orderstatus_". Any lookup that finds nothing falls back
            // to an empty string.
            OrderStatusTranslated = AppResource.ResourceManager.GetString($"orderstatus_{_model.OrderStatus?.ToLowerInvariant()}") ?? "";
            if (model.ValidationResults == null)
                ValidationWarnings = new List<ValidationListItemViewModel>();
            else
            {
                // Warnings are listed before errors, each group in its original order, and results
                // of any other type are dropped. MessageKey receives the translated text, not the
                // raw key.
                var warnings = model.ValidationResults.Where(x => x.Result == OrderValidationCheckResultType.Warning).ToList();
                var errors = model.ValidationResults.Where(x => x.Result == OrderValidationCheckResultType.Error);
                var warningsAndErrors = warnings.Concat(errors);
                ValidationWarnings = warningsAndErrors
                    .Select(x => new ValidationListItemViewModel() {
                        MessageKey = AppResource.ResourceManager.GetString(x.MessageKey.ToLowerInvariant()),
                        ResultType = x.Result })
                    .ToList();
            }
            
            AcceptButtonText = AppResource.night_planning_accept_order;
            // Accept is offered only when validation results exist, there is an OrderId and no job
            // has been created yet.
            AcceptButtonVisible = model.ValidationResults != null && string.IsNullOrEmpty(model.JobId) && !string.IsNullOrEmpty(model.OrderId);

            AssignButtonText = AppResource.night_planning_assign_job;
            // Assign appears only when Accept is hidden and nobody is assigned, and Reassign
            // whenever a driver or charter is assigned. For example, an unassigned order with an
            // OrderId and validation results but no JobId shows only Accept.
            AssignButtonVisible = !AcceptButtonVisible && !IsAssigned;
            ReassignButtonText = AppResource.night_planning_reassign_job;
            ReassignButtonVisible = IsAssigned;
            OpenAssignModal = commandCreator.CreateFromTask(OnOpenAssignModal);
            AcceptOrder = commandCreator.CreateFromTask(OnAcceptOrder);
            OpenContextDialog = commandCreator.CreateFromTask(OnOpenContextDialog);
            // The second argument is true for any plate not exactly six characters long, including
            // a null plate, because null?.Length does not equal 6.
            FormattedLicensePlate = LicensePlateFormatter.TryFormat(model.LicensePlate, model.LicensePlate?.Length != 6);
            VehicleDescription = VehicleDescriptionHelper.GetDescription(model);
        }

        /// <summary>
        /// All three ids are passed to the assign dialog, and its result is ignored.
        /// </summary>
        private Task OnOpenAssignModal() => _navigationService.OpenDialog<NightPlanningAssignDialogViewModel, JobIdParameter, DialogResult>(new JobIdParameter()
        {
            ImOrderId = _model.ImOrderId,
            OrderId = _model.OrderId,
            JobId = _model.JobId
        });

        /// <summary>
        /// Offers a single action. The chosen text is compared with that action's label, so
        /// choosing cancel does not open the browser.
        /// </summary>
        private async Task OnOpenContextDialog()
        {
            var actions = AppResource.night_planning_open_order_in_portal;
            var result = await _userDialogs.ActionSheetAsync(null, AppResource.attachment_sheet_cancel_dialog, null, null, actions);

            if (result == actions)
            {
                await Browser.OpenAsync(WebAppUrl, BrowserLaunchMode.SystemPreferred);
            }
        }
        /// <summary>
        /// On failure the error is logged and tracked and a toast is shown, and the row itself is
        /// not changed.
        /// </summary>
        private async Task OnAcceptOrder()
        {
            try
            {
                await _nightPlanningService.Accept(_model.OrderId);
            }
            catch(Exception e)
            {
                _logger.LogError(e, $"Failed to accept order with OrderId {_model.OrderId}");
                ErrorTracker.TrackError(e);
                _userDialogs.Toast(AppResource.night_planning_acceptation_failed);
            }
        }
    }
}
