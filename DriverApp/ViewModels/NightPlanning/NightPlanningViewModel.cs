/*
 * Shows the night-planning list of open orders and assigned jobs, and lets the user reload it,
 * call a phone number or open a new-order dialog. While the view is activated, three subscriptions
 * to the night-planning service's State stream keep IsLoading, IsNightModeActivated and the Orders
 * collection in step. They are disposed on deactivation. Each new pair of orders and assigned jobs
 * rebuilds the whole list through ToViewModel on the main thread. Reload and phone-call failures
 * are logged, tracked and shown as alerts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels.NightPlanning
{
    public class NightPlanningViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly INightPlanningService _nightPlanningService;
        private readonly IPhoneLauncherService _phoneLauncherService;
        private readonly IUserDialogs _userDialogs;
        private readonly ICommandCreator _commandCreator;
        private readonly ILogger<NightPlanningViewModel> _logger;

        private bool _isNightModeActivated;
        private bool _hasItems;

        /// <summary>
        /// Within this class it is only changed by the State subscription, which empties and
        /// refills it.
        /// </summary>
        public ObservableCollection<NightPlanningListItemViewModel> Orders { get; }

        public ReactiveCommand<Unit, Unit> Reload { get; }

        public ReactiveCommand<string, Unit> PhoneCall { get; }

        public ReactiveCommand<Unit, Unit> CreateOrder { get; }

        public bool IsNightModeActivated
        {
            get => _isNightModeActivated;
            private set => this.RaiseAndSetIfChanged(ref _isNightModeActivated, value);
        }

        public bool HasItems
        {
            get => _hasItems;
            private set => this.RaiseAndSetIfChanged(ref _hasItems, value);
        }

        public NightPlanningViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            INightPlanningService nightPlanningService,
            IPhoneLauncherService phoneLauncherService,
            ICommandCreator commandCreator,
            ILogger<NightPlanningViewModel> logger)
        {
            Orders = new ObservableCollection<NightPlanningListItemViewModel>();

            _navigationService = navigationService;
            _userDialogs = userDialogs;
            _nightPlanningService = nightPlanningService;
            _phoneLauncherService = phoneLauncherService;
            _commandCreator = commandCreator;
            _logger = logger;

            Reload = commandCreator.CreateFromTask(OnReload);
            PhoneCall = commandCreator.CreateFromTask<string>(OnPhoneCall);
            CreateOrder = commandCreator.CreateFromTask(OnCreateOrder);

            Title = AppResource.night_planning_title;

            this.WhenActivated(activation =>
            {
                // StartWith sits after ObserveOn, so true is emitted at once on subscription and
                // the page shows as loading until the service's first state arrives;
                // DistinctUntilChanged drops repeated values.
                _nightPlanningService
                    .State
                    .Select(x => x.IsLoading)
                    .DistinctUntilChanged()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .StartWith(true)
                    .Subscribe(isLoading => IsLoading = isLoading)
                    .DisposeWith(activation);

                // Reads as false until the service reports a value.
                _nightPlanningService
                    .State
                    .Select(x => x.NightModeEnabled)
                    .DistinctUntilChanged()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .StartWith(false)
                    .Subscribe(nightModeEnabled => IsNightModeActivated = nightModeEnabled)
                    .DisposeWith(activation);

                // The pair is compared with tuple equality, so the list is rebuilt only when that
                // comparison sees a change in either part; ToViewModel runs on the main thread
                // after ObserveOn.
                _nightPlanningService
                    .State
                    .Select(x => (x.Orders, x.AssignedJobs))
                    .DistinctUntilChanged()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Select(x => ToViewModel((x.Orders, x.AssignedJobs)))
                    .Subscribe(orders =>
                    {
                        // HasItems counts the rebuilt list, which includes the null-item entry
                        // added when there are assigned jobs.
                        Orders.Clear();
                        Orders.AddRange(orders);
                        HasItems = Orders.Count > 0;
                    })
                    .DisposeWith(activation);
            });
        }

        private Task OnCreateOrder()
        {
            // The dialog's result is not read here; Orders only changes through the State
            // subscription.
            return _navigationService.OpenDialog<NightPlanningCreateOrderDialogViewModel, Models.Results.DialogResult>();
        }

        /// <summary>
        /// Builds orders first, then, only when there is at least one assigned job, an item view
        /// model with a null item followed by the jobs, newest TimestampAssignedAt first. For
        /// example, one order and two jobs give four entries: the order, the null entry, the newer
        /// job, the older job. Null inputs count as empty.
        /// </summary>
        private IEnumerable<NightPlanningListItemViewModel> ToViewModel((IEnumerable<NightPlanningOrder>? orders, IEnumerable<NightPlanningAssignedJob>? assignedJobs) data)
        {
            var orders = (data.orders?.Select(x => x.ToItem()) ?? new List<NightPlanningItem>());
            var vms = orders.Select(x => new NightPlanningListItemViewModel(x, _navigationService, _nightPlanningService, _userDialogs, _commandCreator, _logger)).ToList();

            if (data.assignedJobs?.Any() == true)
            {
                vms.Add(new NightPlanningListItemViewModel(null, _navigationService, _nightPlanningService, _userDialogs, _commandCreator, _logger));
                var assignedJobs = (data.assignedJobs?.OrderByDescending(i => i.TimestampAssignedAt)?.Select(x => x.ToItem()) ?? new List<NightPlanningItem>());
                vms.AddRange(assignedJobs.Select(x => new NightPlanningListItemViewModel(x, _navigationService, _nightPlanningService, _userDialogs, _commandCreator, _logger)));
            }
            return vms;
        }

        private async Task OnReload()
        {
            try
            {
                // A reload while the service state reports loading is ignored, which also covers
                // repeated taps.
                if (IsLoading)
                {
                    return;
                }
                await _nightPlanningService.Reload();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to reload the night planning");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.night_planning_reload_failed);
            }
        }

        private async Task OnPhoneCall(string phoneNumber)
        {
            // Null, empty or whitespace numbers return silently, without an alert.
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                return;
            }

            try
            {
                await _phoneLauncherService.LaunchPhoneDialer(phoneNumber);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed launch phone dialer");
                ErrorTracker.TrackError(e);
                // Any dialer failure shows the same alert text, whatever its cause.
                await _userDialogs.AlertAsync(AppResource.activity_alert_phonedialer_wrongvalue);
            }
        }
    }
}
