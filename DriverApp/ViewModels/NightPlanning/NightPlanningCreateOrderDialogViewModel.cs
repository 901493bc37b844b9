/*
 * Collects the fields of a new order in a dialog and posts it through the night planning service.
 * The constructor builds the commands, the fixed order type list and the bound customer list. It
 * also sets up two reactive properties: one recomputes whether submitting is allowed whenever the
 * customer, the order type or either location changes, and one recomputes whether the destination
 * is shown whenever the order type changes. InitializeAsync fills the customer list from the
 * driver service. The location edit commands open a separate dialog and map its result into the
 * incident or destination LocationViewModel. Cancel, and Submit after a successful post, close the
 * dialog through the navigation service and then dispose everything held in the shared
 * CompositeDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using DriverApp.Services;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using Acr.UserDialogs;
using DriverApp.Models;
using DriverApp.Models.LocationEditDialogScreen;
using ReactiveUI;
using DriverApp.Services.Api.Commands;
using DriverApp.Models.Parameters;
using Microsoft.Extensions.Logging;
using DriverApp.Services.ErrorTracking;
using DynamicData;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using DriverApp.Domain;
using OrderLocation = DriverApp.Domain.OrderLocation;
using MainRoad = DriverApp.Domain.MainRoad;
using Address = DriverApp.Domain.Address;

namespace DriverApp.ViewModels.NightPlanning
{
    public class NightPlanningCreateOrderDialogViewModel : BaseViewModel, IInitializeAsync, IDialog<DialogResult>, IDisposable
    {
        private readonly IUserDialogs _userDialogs;
        private readonly INavigationService _navigationService;
        private readonly IDriverService _driverService;
        private readonly INightPlanningService _nightPlanningService;
        private readonly ILogger<NightPlanningCreateOrderDialogViewModel> _logger;
        /// <summary>
        /// Mutable backing list for the customers; changes made to it reach _customerOptions
        /// through the pipeline built in the constructor.
        /// </summary>
        private readonly SourceList<OptionValue> _customerListSource;
        private readonly ReadOnlyObservableCollection<OptionValue> _customerOptions;
        private OptionValue _selectedOrderType;
        private OptionValue _selectedCustomer;
        private string _externalReference;
        private string _orderNote;
        private string _licensePlate;
        private LocationViewModel _incidentLocation;
        private LocationViewModel _destination;

        /// <summary>
        /// Holds the customer pipeline, the customer source, both reactive properties and both
        /// location view models, so one Dispose call releases them all.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ObservableAsPropertyHelper<bool> _submitButtonEnabled;
        private readonly ObservableAsPropertyHelper<bool> _destinationIsVisible;

        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting this task from running inline on the
        /// thread that completes it.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Submit { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Cancel { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenIncidentLocationEditDialog { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenDestinationEditDialog { get; }
        public ReadOnlyObservableCollection<OptionValue> CustomerOptions => _customerOptions;
        public ReadOnlyObservableCollection<OptionValue> OrderTypeOptions { get; }
        public OptionValue SelectedOrderType
        {
            get => _selectedOrderType;
            set => this.RaiseAndSetIfChanged(ref _selectedOrderType, value);
        }
        public OptionValue SelectedCustomer
        {
            get => _selectedCustomer;
            set => this.RaiseAndSetIfChanged(ref _selectedCustomer, value);
        }
        public string ExternalReference
        {
            get => _externalReference;
            set => this.RaiseAndSetIfChanged(ref _externalReference, value);
        }
        public string OrderNote
        {
            get => _orderNote;
            set => this.RaiseAndSetIfChanged(ref _orderNote, value);
        }

        public string LicensePlate
        {
            get => _licensePlate;
            set => this.RaiseAndSetIfChanged(ref _licensePlate, value);
        }
        public LocationViewModel IncidentLocation
        {
            get => _incidentLocation;
            set => this.RaiseAndSetIfChanged(ref _incidentLocation, value);
        }
        public LocationViewModel Destination
        {
            get => _destination;
            set => this.RaiseAndSetIfChanged(ref _destination, value);
        }
        public bool SubmitButtonEnabled => _submitButtonEnabled.Value;
        public bool DestinationIsVisible => _destinationIsVisible.Value;
        public NightPlanningCreateOrderDialogViewModel(
            IUserDialogs userDialogs,
            INavigationService navigationService,
            IDriverService driverService,
            INightPlanningService nightPlanningService,
            ICommandCreator commandCreator,
            ILogger<NightPlanningCreateOrderDialogViewModel> logger)
        {
            _userDialogs = userDialogs;
            _navigationService = navigationService;
            _driverService = driverService;
            _nightPlanningService = nightPlanningService;
            _logger = logger;
            _customerListSource = new SourceList<OptionValue>();

            Submit = commandCreator.CreateFromTask(OnSubmit);
            Cancel = commandCreator.CreateFromTask(OnCancel);
            OpenIncidentLocationEditDialog = commandCreator.CreateFromTask(OnOpenIncidentLocationEditDialog);
            OpenDestinationEditDialog = commandCreator.CreateFromTask(OnOpenDestinationEditDialog);

            // The order type choices are built, translated and sorted once and never change
            // afterwards.
            OrderTypeOptions = new ReadOnlyObservableCollection<OptionValue>(new ObservableCollection<OptionValue>(GetOrderTypes()));

            // ObserveOn moves each change set to the main thread before Bind applies it, so the
            // collection the view binds to is only touched on the UI thread.
            _customerListSource.Connect()
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Bind(out _customerOptions)
                        .Subscribe()
                        .DisposeWith(_disposables);
            // The source list is disposed together with its subscription when the dialog closes.
            _customerListSource.DisposeWith(_disposables);

            // The property paths reach into IncidentLocation.Location and Destination.Location, so
            // replacing either LocationViewModel or only its Location re-runs the validation.
            _submitButtonEnabled = this.WhenAnyValue(x => x.SelectedCustomer, x => x.SelectedOrderType, x => x.IncidentLocation.Location, x => x.Destination.Location, (customer, orderType, incidentLocation, destination) =>
                {
                    return ValidateFields(customer, orderType, incidentLocation, destination);
                })
                .ToProperty(this, x => x.SubmitButtonEnabled)
                .DisposeWith(_disposables);

            // Recomputed on every order type change, for example hidden for Assistance and shown
            // for Tow.
            _destinationIsVisible = this.WhenAnyValue(x => x.SelectedOrderType, orderType => DestinationShouldBeVisible(orderType))
                .ToProperty(this, x => x.DestinationIsVisible)
                .DisposeWith(_disposables);

            // Both locations start empty, and each edit button runs the command that opens the
            // editor for that role.
            IncidentLocation = new LocationViewModel(null, ActionButton.ForEditAction(OpenIncidentLocationEditDialog), _userDialogs, LocationRole.IncidentLocation, commandCreator)
                                            .DisposeWith(_disposables);
            Destination = new LocationViewModel(null, ActionButton.ForEditAction(OpenDestinationEditDialog), _userDialogs, LocationRole.Destination, commandCreator)
                                            .DisposeWith(_disposables);
        }

        /// <summary>
        /// Shows the loading state while the customers load. Any failure is logged, tracked and
        /// shown in an alert, and the list keeps its previous contents. The finally block clears
        /// the loading flag even when the alert path runs.
        /// </summary>
        public async Task InitializeAsync()
        {
            IsLoading = true;
            try
            {
                List<Customer> customers = null;

                try
                {
                    customers = await _driverService.GetCustomers();
                    // Clear and the adds are applied as one batch. A null customer list leaves the
                    // options empty. Each option shows the customer's name, carries the Id as its
                    // value, and options are ordered by name.
                    _customerListSource.Edit(list =>
                    {
                        list.Clear();
                        if(customers != null)
                        {
                            foreach (var item in customers.OrderBy(x => x.Name))
                            {
                                list.Add(new OptionValue(item.Name, item.Id));
                            }
                        }
                    });
                }
                catch (Exception e)
                {
                    _logger.LogError(e, $"Error while initializing night planning order");
                    ErrorTracker.TrackError(e);
                    await _userDialogs.AlertAsync(AppResource.night_planning_loading_failed);
                }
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
        /// The casts rely on the option values set in InitializeAsync (customer Ids) and
        /// GetOrderTypes (OrderType values). SubmitButtonEnabled stays false while either value is
        /// null.
        /// </summary>
        private async Task OnSubmit()
        {
            IsLoading = true;
            var postOrder = new PostOrder()
            {
                CustomerId = (Guid)SelectedCustomer.Value,
                OrderType = (OrderType)SelectedOrderType.Value,
                ExternalReference = ExternalReference,
                OrderNote = OrderNote,
                LicensePlate = LicensePlate,
                IncidentLocation = DriverApp.Services.Api.Dto.OrderLocation.FromOrderLocation(IncidentLocation.Location)
            };
            // A chosen destination is sent even if the current order type hides the destination
            // field, for example when it was set under Tow and the type was then changed to
            // Assistance.
            if (Destination?.Location != null)
                postOrder.Destination = DriverApp.Services.Api.Dto.OrderLocation.FromOrderLocation(Destination.Location);
            
            try
            {
                // The dialog closes and disposes only after the post succeeds. On failure it stays
                // open with the entered data and shows an alert, so the user can submit again.
                await _nightPlanningService.PostOrder(postOrder);

                await _navigationService.CloseDialog(this, DialogResult.Ok());
                Dispose();
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to create order from night planning");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.night_planning_create_order_failed);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the location editor prefilled with the current incident location and email. Only a
        /// successful result replaces the location, which in turn re-runs the submit validation. A
        /// cancelled or null result leaves the location unchanged.
        /// </summary>
        private async Task OnOpenIncidentLocationEditDialog()
        {
            var result = await _navigationService.OpenDialog<LocationEditDialogViewModel, EditAddressParameters, EditLocationResult>(new EditAddressParameters()
            {
                LocationRole = LocationRole.IncidentLocation,
                Location = IncidentLocation.Location?.VehicleLocation,
                EmailAddress = IncidentLocation.Location?.Email
            });

            if (result?.Success == true)
            {
                IncidentLocation.Location = MapLocationResult(result);
            }
        }

        /// <summary>
        /// Same flow as the incident editor, but with the Destination role and the Destination view
        /// model.
        /// </summary>
        private async Task OnOpenDestinationEditDialog()
        {
            var result = await _navigationService.OpenDialog<LocationEditDialogViewModel, EditAddressParameters, EditLocationResult>(new EditAddressParameters()
            {
                LocationRole = LocationRole.Destination,
                Location = Destination.Location?.VehicleLocation,
                EmailAddress = Destination.Location?.Email
            });

            if (result?.Success == true)
            {
                Destination.Location = MapLocationResult(result);
            }
        }

        private async Task OnCancel()
        {
            await _navigationService.CloseDialog(this, DialogResult.Cancel());
            Dispose();
        }

        /// <summary>
        /// A main road result becomes a MainRoad vehicle location, and any other location type is
        /// treated as an address. Only the address branch copies an email, so reopening the editor
        /// for a main road location passes a null email.
        /// </summary>
        private static OrderLocation MapLocationResult(EditLocationResult result)
        {
            OrderLocation orderLocation;
            if (result.LocationType == LocationType.MainRoad)
            {
                var mainRoad = result.MainRoadModel;

                orderLocation = new OrderLocation()
                {
                    VehicleLocation = new VehicleLocation()
                    {
                        RoadType = RoadType.MainRoad,
                        MainRoad = new MainRoad()
                        {
                            RoadName = mainRoad.RoadName,
                            Hmp = mainRoad.Hmp,
                            Direction = mainRoad.Direction.ToString("G"),
                            Addition = mainRoad.Addition
                        }
                    }
                };
            }
            else
            {
                var address = result.AddressModel;

                orderLocation = new OrderLocation()
                {
                    VehicleLocation = new VehicleLocation()
                    {
                        RoadType = RoadType.Address,
                        Name = address.Name,
                        Address = new Address()
                        {
                            PostalCode = address.PostalCode,
                            HouseNumber = address.HouseNumber,
                            StreetName = address.StreetName,
                            City = address.City,
                            Country = address.Country,
                            CountryCode = address.CountryCode
                        },
                        PlaceId = address.PlaceId
                    },
                    Email = address.EmailAddress,
                };

                // Coordinates are copied only as a pair; a latitude without a longitude leaves
                // both at their defaults.
                if (address.Latitude.HasValue && address.Longitude.HasValue)
                {
                    orderLocation.VehicleLocation.Latitude = address.Latitude.Value;
                    orderLocation.VehicleLocation.Longitude = address.Longitude.Value;
                }
            }

            return orderLocation;
        }

        /// <summary>
        /// No selection and the Assistance, RecoveryOnly and Challenge types hide the destination.
        /// Every other listed type, such as Delivery or Transportation, shows it.
        /// </summary>
        private bool DestinationShouldBeVisible(OptionValue orderType)
        {
            if (orderType.Value == null)
                return false;
            
            var castedOrderType = ((OrderType)orderType.Value);
            switch (castedOrderType)
            {
                case OrderType.Assistance:
                case OrderType.RecoveryOnly:
                case OrderType.Challenge:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Incident location, customer and order type are always required. A destination is
        /// required only for transport orders: Transportation with an incident location but no
        /// destination gives false, while Delivery shows the destination field but does not require
        /// it.
        /// </summary>
        private bool ValidateFields(OptionValue customer, OptionValue orderType, OrderLocation incidentLocation, OrderLocation destination)
        {
            if (incidentLocation == null)
                return false;
            
            // IsTransportOrder reads the SelectedOrderType property rather than the orderType
            // argument; the property already holds the new value when WhenAnyValue fires.
            if (destination == null && IsTransportOrder())
                return false;
            
            if (customer.Value == null)
                return false;
            
            if (orderType.Value == null)
                return false;
            
            return true;
        }
        /// <summary>
        /// Only Transportation and RecoveryAndTransportation count as transport orders; no
        /// selection counts as not transport.
        /// </summary>
        private bool IsTransportOrder()
        {
            if (SelectedOrderType.Value == null)
                return false;

            var castedOrderType = ((OrderType)SelectedOrderType.Value);
            return castedOrderType == OrderType.RecoveryAndTransportation
                || castedOrderType == OrderType.Transportation;
        }

        /// <summary>
        /// Each label comes from a resource key built from the lowercased enum name, for example
        /// OrderType.Tow gives "ordertype_tow". A missing resource yields a null label. Sorting by
        /// the translated label means the displayed order depends on the language.
        /// </summary>
        private static IEnumerable<OptionValue> GetOrderTypes()
        {
            var values = new List<OrderType>() {
                OrderType.Delivery,
                OrderType.RecoveryOnly,
                OrderType.Assistance,
                OrderType.LeaveAtWorkshop,
                OrderType.LeaveAtRepairsite,
                OrderType.Transportation,
                OrderType.RecoveryAndTransportation,
                OrderType.Challenge,
                OrderType.Tow
            };

            var options = new List<OptionValue>();

            foreach (var type in values)
            {
                var translated = AppResource.ResourceManager.GetString($"ordertype_{type:g}".ToLowerInvariant());
                options.Add(new OptionValue(translated, type));
            }

            return options.OrderBy(x => x.Label);
        }
    }
}
