/*
 * Shows the vehicle details of the parent's activity and opens the edit dialog for them. While the
 * tab is active it listens for refreshed activity details and keeps only events for the parent
 * parameter's ActivityId. It copies their vehicle details on the main thread, and the subscription
 * is disposed on deactivation.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DriverApp.Domain;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Models.VehiclePage;
using DriverApp.Services;
using DriverApp.Services.Interfaces;
using ReactiveUI;

namespace DriverApp.ViewModels.VehicleTab
{
    public class VehicleViewModel : TabViewModel
    {
        private readonly IDriverService _driverService;
        private readonly INavigationService _navigationService;
        private VehicleDetails _vehicleDetails;
      
        public ReactiveCommand<Unit, Unit> OpenEditVehiclePage { get; }

        public VehicleDetails VehicleDetails
        {
            get => _vehicleDetails;
            set => this.RaiseAndSetIfChanged(ref _vehicleDetails, value);
        }

        public VehicleViewModel(IDriverService driverService, INavigationService navigationService, ICommandCreator commandCreator)
        {
            _navigationService = navigationService;
            _driverService = driverService;

            this.WhenActivated(d =>
            {
                // VehicleDetails stays null until a matching refresh arrives.
                _driverService.Events.ActivityDetailsRefreshed
                    .Where(x => x?.ActivityId == ParentViewModel.Parameter.ActivityId)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x =>
                    {
                        VehicleDetails = x.Activity.VehicleDetailsV2;
                    })
                    .DisposeWith(d);
            });

            OpenEditVehiclePage = commandCreator.CreateFromTask(OnOpenEditVehiclePage);
        }

        private async Task OnOpenEditVehiclePage()
        {
            // The dialog receives the same VehicleDetails object this tab shows, plus the parent's
            // parameter, which supplies the order and activity ids. The dialog result is awaited
            // but not used here.
            VehicleEditParameter parameter = new VehicleEditParameter()
            {
                VehicleDetails = VehicleDetails,
                Parameter = ParentViewModel.Parameter
            };

            await _navigationService.OpenDialog<VehicleEditViewModel, VehicleEditParameter, DialogResult>(parameter);
        }
    }
}
