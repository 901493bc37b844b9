/*
 * Builds and refreshes the planning screen's card list for a driver. A reload, started by the
 * Reload command or by certain incoming notifications while the view is active, fetches the
 * schedule from the driver service. It then flattens the standby shifts and towing orders into one
 * ordered list, with a vehicle header wherever the assigned towing vehicle changes. The IsLoading
 * flag keeps reloads from overlapping. Tapping an activity card opens either the IM activity
 * screen or the order activity screen, depending on the card's job type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Helpers;
using DriverApp.Models;
using DriverApp.Models.Notification;
using DriverApp.Models.PlanningPage;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using DynamicData;
using ReactiveUI;

namespace DriverApp.ViewModels.Planning
{
    public class PlanningViewModel : BaseViewModel
    {
        private readonly IDriverService _driverService;
        private readonly INavigationService _navigationService;
        private readonly INotificationEvents _notificationEvents;
        private readonly ILogger<PlanningViewModel> _logger;
        private readonly IUserDialogs _userDialog;

        public ReactiveCommand<PlanningActivityCardListItem, Unit> OpenChosenActivity { get; }
        public ObservableCollection<CardItem> PlanningListItems { get; }
        public ReactiveCommand<Unit, Unit> Reload { get; }

        public PlanningViewModel(
            IUserDialogs userDialog,
            INavigationService navigationService,
            IDriverService driverService,
            ICommandCreator commandCreator,
            INotificationEvents notificationEvents,
            ILogger<PlanningViewModel> logger)
        {
            PlanningListItems = new ObservableCollection<CardItem>();

            _userDialog = userDialog;
            _driverService = driverService;
            _navigationService = navigationService;
            _notificationEvents = notificationEvents;
            _logger = logger;

            Reload = commandCreator.CreateFromTask(OnReload);
            OpenChosenActivity = commandCreator.CreateFromTask<PlanningActivityCardListItem>(OnOpenChosenActivity);

            Title = AppResource.planning_title;

            // The subscription lives only while the view is activated and is disposed with it. The
            // notifications are moved to the main thread because a reload replaces the UI-bound
            // PlanningListItems. A notification that arrives while a reload is still running
            // triggers an OnReload that returns at once, so that notification causes no second
            // refresh.
            this.WhenActivated(d =>
                notificationEvents.NotificationReceived
                    .Where(x =>
                        x.Data is ImJobAssignedNotificationData ||
                        x.Data is JobAssignedNotificationData ||
                        x.Data is RefreshPlanningNotificationData
                    )
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .SelectMany(_ => Reload.Execute())
                    .Subscribe()
                    .DisposeWith(d));
        }

        /// <summary>
        /// Standby shifts are always placed before towing orders. previousTowingVehicle carries
        /// over between the two loops, so a header appears only when the vehicle changes. Example:
        /// a shift on plate A, then orders on A and B, gives header A (no warning), shift, order,
        /// header B (warning), order.
        /// </summary>
        private void CreateModelsForPlanningListUiCards(PlanningList planning)
        {
            var tmpCardModels = new List<CardItem>();
            TowingVehicle previousTowingVehicle = null;

            foreach (var standbyShift in planning.StandbyShifts)
            {
                CheckForVehicleSwitch(tmpCardModels, previousTowingVehicle, standbyShift.AssignedTowingVehicle);
                var standbyShiftCardModel = new PlanningStandbyShiftCardListHeader()
                {
                    Title = AppResource.planning_standby_shift,
                    StandbyShift = standbyShift,
                };
                tmpCardModels.Add(standbyShiftCardModel);

                previousTowingVehicle = standbyShift.AssignedTowingVehicle;
            }

            foreach (var towingOrder in planning.TowingOrders)
            {
                CheckForVehicleSwitch(tmpCardModels, previousTowingVehicle, towingOrder.AssignedTowingVehicle);
                // Only the first activity of an order becomes its card. If an order has no
                // activities, First throws, which ends in OnReload's general catch and leaves the
                // existing list unchanged.
                var driverActivity = towingOrder.Activities.First();
                string searchableTitle = LicensePlateFormatter.TryFormat(driverActivity.LicensePlate.Item1, driverActivity.LicensePlate.Item2);
                var towingOrderModel = new PlanningActivityCardListItem(towingOrder.IsPriority, towingOrder, driverActivity, searchableTitle);
                tmpCardModels.Add(towingOrderModel);

                previousTowingVehicle = towingOrder.AssignedTowingVehicle;
            }

            // The list is built in a temporary collection first, so the bound collection is
            // replaced only after every model has been created. A failure partway through
            // therefore keeps the previous list on screen.
            PlanningListItems.Clear();
            PlanningListItems.AddRange(tmpCardModels);
        }

        /// <summary>
        /// A null previous vehicle marks the start of the list, which gets a header without a
        /// warning. After that, a header is added only when the plate changes, and it carries a
        /// warning. Each header holds a new TowingVehicle with a formatted plate instead of the
        /// original object.
        /// </summary>
        private static void CheckForVehicleSwitch(
            List<CardItem> planningItems,
            TowingVehicle previousTowingVehicle,
            TowingVehicle nextAssignedTowingVehicle)
        {
            if (previousTowingVehicle == null)
            {
                planningItems.Add(new PlanningTowingVehicleListHeader(new TowingVehicle
                {
                    VehicleNumber = nextAssignedTowingVehicle.VehicleNumber,
                    IsForeign = nextAssignedTowingVehicle.IsForeign,
                    LicensePlate = LicensePlateFormatter.TryFormat(nextAssignedTowingVehicle.LicensePlate, nextAssignedTowingVehicle.IsForeign)
                }, showWarning: false));
            }

            if (previousTowingVehicle != null
                && !IsSameLicensePlate(previousTowingVehicle.LicensePlate, nextAssignedTowingVehicle.LicensePlate))
            {
                planningItems.Add(new PlanningTowingVehicleListHeader(new TowingVehicle
                {
                    VehicleNumber = nextAssignedTowingVehicle.VehicleNumber,
                    IsForeign = nextAssignedTowingVehicle.IsForeign,
                    LicensePlate = LicensePlateFormatter.TryFormat(nextAssignedTowingVehicle.LicensePlate, nextAssignedTowingVehicle.IsForeign)
                }, showWarning: true));
            }
        }

        /// <summary>
        /// Null and empty plates count as equal to each other but never to a non-empty plate.
        /// Otherwise the comparison ignores case, so "ab12" and "AB12" match.
        /// </summary>
        private static bool IsSameLicensePlate(string licensePlateOne, string licensePlateTwo)
        {
            var isLicensePlateOneNullOrEmpty = string.IsNullOrEmpty(licensePlateOne);
            var isLicensePlateTwoNullOrEmpty = string.IsNullOrEmpty(licensePlateTwo);

            if (isLicensePlateOneNullOrEmpty && isLicensePlateTwoNullOrEmpty)
            {
                return true;
            }

            if (isLicensePlateOneNullOrEmpty != isLicensePlateTwoNullOrEmpty)
            {
                return false;
            }

            return licensePlateOne.Equals(licensePlateTwo, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The command's overload always bypasses any cached schedule by forcing a refresh.
        /// </summary>
        private Task OnReload()
        {
            return OnReload(forceRefresh: true);
        }

        private async Task OnReload(bool forceRefresh)
        {
            // IsLoading is set before the first await, so a second call made while the fetch is
            // pending returns here without doing anything.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;

                var response = await _driverService.GetSchedule(forceRefresh: forceRefresh);
                var planning = response;

                CreateModelsForPlanningListUiCards(planning);
            }
            catch (ApiException e)
            {
                _logger.LogError(e, "ApiException while loading planning");

                ErrorTracker.TrackError(e);
                await _userDialog.AlertAsync(AppResource.no_connection_alert);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to load planning");

                ErrorTracker.TrackError(e);
                await _userDialog.AlertAsync(AppResource.no_connection_alert);
            }
            finally
            {
                // Resetting the flag in finally lets later reloads run even after a failure.
                IsLoading = false;
            }
        }

        private async Task OnOpenChosenActivity(PlanningActivityCardListItem selectedItem)
        {
            // Cards that have no driver activity ignore the tap.
            if (selectedItem.DriverActivity == null)
            {
                return;
            }

            if (selectedItem.DriverActivity.JobType == JobType.ImActivitySync)
            {
                // IM activities are opened with the activity id and Guid.Empty as the second
                // argument.
                var activityParameter = ActivityIdParameter.ForIm(selectedItem.DriverActivity.ActivityId, Guid.Empty);
                await _navigationService.OpenImActivity(activityParameter);
            }
            else
            {
                // Every other job type is opened through the order route, using the order id and
                // the activity type.
                var activityParameter = ActivityIdParameter.ForOrder(
                    selectedItem.DriverActivity.ActivityId,
                    selectedItem.DriverActivity.OrderId,
                    selectedItem.DriverActivity.ActivityType);

                await _navigationService.OpenActivity(activityParameter);
            }
        }
    }
}
