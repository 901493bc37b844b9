/*
 * Drives a dialog where the user picks a salvor and a towing vehicle for one job and then assigns
 * them through the night planning service. InitializeAsync loads both option lists into
 * DynamicData source lists, which are mirrored onto the main thread as read-only collections for
 * the view. It also keeps a per-driver count of already assigned jobs that is attached to each
 * salvor option. Picking a salvor preselects that salvor's towing vehicle, and Assign is enabled
 * only while both selections are set. Assign and Cancel both close the dialog with a result and
 * then dispose every subscription held here.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels.NightPlanning
{
    public class NightPlanningAssignDialogViewModel
        : BaseViewModel, IInitializeAsync, IDialog<JobIdParameter, DialogResult>, IDisposable
    {
        private readonly IUserDialogs _userDialogs;
        private readonly INavigationService _navigationService;
        private readonly INightPlanningService _nightPlanningService;
        private readonly ILogger<NightPlanningAssignDialogViewModel> _logger;
        /// <summary>
        /// Owns the list bindings, the source lists, the property helper and the selection and
        /// state subscriptions, so a single Dispose call releases them all.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<SalvorOption> _salvorOptions;
        private readonly System.Collections.ObjectModel.ReadOnlyObservableCollection<TowingVehicleOption> _towingVehicleOptions;
        private readonly SourceList<SalvorOption> _salvorListSource;
        private readonly SourceList<TowingVehicleOption> _towingVehicleListSource;
        private SalvorOption _selectedSalvor;
        private TowingVehicleOption _selectedTowingVehicle;
        private readonly ObservableAsPropertyHelper<bool> _assignButtonEnabled;

        public ReactiveCommand<Unit, Unit> Assign { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<SalvorOption> SalvorOptions => _salvorOptions;
        public System.Collections.ObjectModel.ReadOnlyObservableCollection<TowingVehicleOption> TowingVehicleOptions => _towingVehicleOptions;
        public JobIdParameter Parameter { get; set; }

        public SalvorOption SelectedSalvor
        {
            get => _selectedSalvor;
            set => this.RaiseAndSetIfChanged(ref _selectedSalvor, value);
        }

        public TowingVehicleOption SelectedTowingVehicle
        {
            get => _selectedTowingVehicle;
            set => this.RaiseAndSetIfChanged(ref _selectedTowingVehicle, value);
        }

        public bool AssignButtonEnabled => _assignButtonEnabled.Value;

        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting this result from running inline on
        /// whichever thread completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } =
            new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// Maps a driver id to its number of assigned jobs. Each state emission replaces the whole
        /// dictionary. For example, jobs with drivers A, A, B and none give {A: 2, B: 1}.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> _assignedJobs =
            new System.Collections.Generic.Dictionary<string, int>();

        public NightPlanningAssignDialogViewModel(
            IUserDialogs dialog,
            INavigationService navigationService,
            INightPlanningService nightPlanningService,
            ICommandCreator commandCreator,
            ILogger<NightPlanningAssignDialogViewModel> logger)
        {
            _userDialogs = dialog ?? throw new ArgumentNullException(nameof(dialog));
            _navigationService = navigationService;
            _nightPlanningService = nightPlanningService;
            _logger = logger;

            _salvorListSource = new SourceList<SalvorOption>();
            _towingVehicleListSource = new SourceList<TowingVehicleOption>();

            // The second Bind argument is DynamicData's reset threshold. A change set with more
            // than 25 changes is applied as one collection reset instead of item by item.
            _salvorListSource.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _salvorOptions, 25)
                .Subscribe()
                .DisposeWith(_disposables);

            _towingVehicleListSource.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _towingVehicleOptions, 25)
                .Subscribe()
                .DisposeWith(_disposables);

            // The source lists are disposed together with their bindings through the same
            // composite.
            _salvorListSource.DisposeWith(_disposables);
            _towingVehicleListSource.DisposeWith(_disposables);

            Assign = commandCreator.CreateFromTask(OnAssign);
            Cancel = commandCreator.CreateFromTask(OnCancel);

            // True only when both a vehicle and a salvor are selected, so clearing either
            // selection disables Assign.
            _assignButtonEnabled = this.WhenAnyValue(
                    x => x.SelectedTowingVehicle,
                    x => x.SelectedSalvor,
                    (vehicle, salvor) => vehicle != null && salvor != null)
                .ToProperty(this, nameof(AssignButtonEnabled))
                .DisposeWith(_disposables);

            // Preselects the salvor's own vehicle. A null or empty vehicle id, or one missing from
            // the loaded active vehicles, leaves the current vehicle selection as it is.
            this.WhenAnyValue(x => x.SelectedSalvor)
                .Select(salvor => salvor?.TowingVehicleId)
                .Subscribe(towingVehicleId =>
                {
                    if (string.IsNullOrEmpty(towingVehicleId)) return;

                    var vehicle = TowingVehicleOptions.FirstOrDefault(x => x.TowingVehicleId == towingVehicleId);
                    if (vehicle != null)
                    {
                        SelectedTowingVehicle = vehicle;
                    }
                })
                .DisposeWith(_disposables);
        }

        /// <summary>
        /// Loads the lists once while IsLoading is shown. Any failure is logged, tracked and
        /// alerted, and the finally block always clears IsLoading.
        /// </summary>
        public async Task InitializeAsync()
        {
            IsLoading = true;

            try
            {
                // Subscribes to the service state so _assignedJobs follows the assigned jobs.
                // Unchanged emissions are skipped.
                _nightPlanningService.State
                    .Select(x => x.AssignedJobs)
                    .DistinctUntilChanged()
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(jobs =>
                    {
                        _assignedJobs = jobs
                            .Where(i => i.AssignedDriverId != null)
                            .GroupBy(i => i.AssignedDriverId)
                            .ToDictionary(x => x.Key, x => x.Count());
                    })
                    .DisposeWith(_disposables);

                // The two loads run one after the other. If either throws, neither list is filled.
                var salvors = await _nightPlanningService.GetSalvors();
                var towingVehicles = await _nightPlanningService.GetTowingVehicles();

                // Edit applies the clear and all the adds to subscribers as one change set. The
                // job counts are read from _assignedJobs at this moment, and later dictionary
                // updates do not rebuild existing options.
                _salvorListSource.Edit(list =>
                {
                    list.Clear();
                    if (salvors != null)
                    {
                        // Sorted by name, then keeps salvors whose start date is today or earlier
                        // and whose end date is absent or after today. A salvor whose end date is
                        // today is excluded, because the end-date check is a strict greater-than.
                        var activeSalvors = salvors
                            .OrderBy(x => x.Name)
                            .Where(h => h.ServiceEndDate == null || h.ServiceEndDate > DateTimeOffset.Now.Date)
                            .Where(h => h.ServiceStartDate <= DateTimeOffset.Now.Date);

                        foreach (var salvor in activeSalvors)
                        {
                            var jobIdsCount = _assignedJobs.TryGetValue(salvor.Id, out var count) ? count : 0;
                            list.Add(new SalvorOption(salvor.Name, salvor.Id, salvor.TowingVehicleId, jobIdsCount));
                        }
                    }
                });

                _towingVehicleListSource.Edit(list =>
                {
                    list.Clear();
                    if (towingVehicles != null)
                    {
                        // Only active vehicles are kept, ordered by fleet number. Each one is
                        // labelled "fleet number - license plate".
                        var activeVehicles = towingVehicles
                            .OrderBy(x => x.FleetNumber)
                            .Where(h => h.IsActive);

                        foreach (var vehicle in activeVehicles)
                        {
                            list.Add(new TowingVehicleOption($"{vehicle.FleetNumber} - {vehicle.LicensePlate}", vehicle.Id));
                        }
                    }
                });
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, "Error while initializing night planning assign dialog");
                ErrorTracker.TrackError(exception);
                await _userDialogs.AlertAsync(AppResource.night_planning_loading_salvors_and_towing_vehicles_failed);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }

        /// <summary>
        /// Sends the job id and the selected salvor and vehicle ids to the service. Only after that
        /// succeeds does it close with Ok and dispose. On failure the dialog stays open with its
        /// selections, so the user can try again after the alert.
        /// </summary>
        private async Task OnAssign()
        {
            try
            {
                IsLoading = true;

                await _nightPlanningService.Assign(
                    Parameter.JobId!,
                    _selectedSalvor?.EmployeeId,
                    _selectedTowingVehicle?.TowingVehicleId);

                await _navigationService.CloseDialog(this, DialogResult.Ok());
                Dispose();
            }
            catch (Exception exception)
            {
                _logger.LogError(exception, $"Failed to assign job from night planning. JobId: {Parameter.JobId}");
                ErrorTracker.TrackError(exception);
                await _userDialogs.AlertAsync(AppResource.night_planning_assigning_job_failed);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Closes with a Cancel result without calling the service, then releases the
        /// subscriptions.
        /// </summary>
        private async Task OnCancel()
        {
            await _navigationService.CloseDialog(this, DialogResult.Cancel());
            Dispose();
        }
    }
}
