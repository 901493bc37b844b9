/*
 * Backs a dialog that edits one order location, either as a street address or as a main-road
 * position, and returns the edited value to the caller through the navigation service.
 * InitializeAsync copies the incoming EditAddressParameters into the bindable properties. The user
 * can then overwrite them by picking a result in the location search dialog or by a postal-code
 * lookup, and each of these also sets AutoCompleteMode. Saving closes the dialog with an
 * AddressModel or a MainRoadModel, and cancelling closes it with a cancel result. Each close path
 * then disposes the shared disposables that hold the main-road button state.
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
using DriverApp.Models.LocationEditDialogScreen;
using DriverApp.Models.Parameters;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Google;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using LocationSearchResultDetails = DriverApp.Domain.LocationSearchResultDetails;

namespace DriverApp.ViewModels
{
    public class LocationEditDialogViewModel :
        BaseViewModel,
        IDialog<EditAddressParameters, EditLocationResult>,
        IInitializeParameters<EditAddressParameters>,
        IInitializeAsync
    {
        /// <summary>
        /// Country code used when a location or search result has no country code of its own, so
        /// Country is looked up with this value instead.
        /// </summary>
        private const string DEFAULT_COUNTRY_CODE = "NL";

        /// <summary>
        /// Holds the helper behind the main-road button state; it is disposed only after the dialog
        /// has been closed by cancel or by one of the two saves.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IDriverService _driverService;
        private readonly IGooglePlaceService _googlePlaceService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<LocationEditDialogViewModel> _log;
        private readonly ObservableAsPropertyHelper<bool> _saveMainRoadButtonEnabled;

        /// <summary>
        /// Records where the current address came from; on save it decides whether PlaceId is
        /// passed on, and only GooglePlace keeps it.
        /// </summary>
        private AutoCompleteMode _autoCompleteMode;
        private string _city;
        private Country _country;
        private string _emailAddress;
        private string _houseNumber;
        private string _name;
        private string _placeId;
        private string _postalCode;
        private string _streetName;
        private string _addition;
        private OptionValue _selectedDirection;
        private double? _hmp;
        private string _roadName;

        /// <summary>
        /// Created once per dialog instance and sent with both the search request and the details
        /// request, so those calls share one token.
        /// </summary>
        public string SessionToken { get; }
        public ReadOnlyObservableCollection<OptionValue> DirectionList { get; }
        /// <summary>
        /// Plain properties without change notification; a search pick sets them, the postal-code
        /// lookup clears them, and the saved address copies them.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public AutoCompleteMode AutoCompleteMode
        {
            get => _autoCompleteMode;
            set => this.RaiseAndSetIfChanged(ref _autoCompleteMode, value);
        }

        public string City
        {
            get => _city;
            set => this.RaiseAndSetIfChanged(ref _city, value);
        }

        public Country Country
        {
            get => _country;
            set => this.RaiseAndSetIfChanged(ref _country, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => this.RaiseAndSetIfChanged(ref _emailAddress, value);
        }

        public string HouseNumber
        {
            get => _houseNumber;
            set => this.RaiseAndSetIfChanged(ref _houseNumber, value);
        }

        public string Name
        {
            get => _name;
            set => this.RaiseAndSetIfChanged(ref _name, value);
        }

        public string PlaceId
        {
            get => _placeId;
            set => this.RaiseAndSetIfChanged(ref _placeId, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => this.RaiseAndSetIfChanged(ref _postalCode, value);
        }

        public string StreetName
        {
            get => _streetName;
            set => this.RaiseAndSetIfChanged(ref _streetName, value);
        }

        public string Addition
        {
            get => _addition;
            set => this.RaiseAndSetIfChanged(ref _addition, value);
        }

        public OptionValue SelectedDirection
        {
            get => _selectedDirection;
            set => this.RaiseAndSetIfChanged(ref _selectedDirection, value);
        }

        public double? Hmp
        {
            get => _hmp;
            set => this.RaiseAndSetIfChanged(ref _hmp, value);
        }

        public string RoadName
        {
            get => _roadName;
            set => this.RaiseAndSetIfChanged(ref _roadName, value);
        }

        public ReactiveCommand<Unit, Unit> SearchForKnownLocation { get; }
        public ReactiveCommand<Unit, Unit> SaveAddressLocationDetails { get; }
        public ReactiveCommand<Unit, Unit> SaveMainRoadLocationDetails { get; }
        public ReactiveCommand<Unit, Unit> AutoFillByPostalCode { get; }
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        /// <summary>
        /// True only while RoadName is not blank and Hmp has a value.
        /// </summary>
        public bool SaveMainRoadButtonEnabled => _saveMainRoadButtonEnabled.Value;

        public EditAddressParameters Parameter { get; set; }

        public IReadOnlyList<Country> CountryList { get; } = CountryProvider.GetList();

        /// <summary>
        /// Continuations run asynchronously, so code awaiting this result does not run inline with
        /// whatever completes it.
        /// </summary>
        public TaskCompletionSource<EditLocationResult> Result { get; } =
            new TaskCompletionSource<EditLocationResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public LocationEditDialogViewModel(
            INavigationService navigationService,
            IGooglePlaceService googlePlaceService,
            IUserDialogs userDialogs,
            IDriverService driverService,
            ILogger<LocationEditDialogViewModel> log,
            ICommandCreator commandCreator)
        {
            _driverService = driverService;
            _userDialogs = userDialogs;
            _googlePlaceService = googlePlaceService;
            _navigationService = navigationService;
            _log = log;

            // While the view is active, each new Parameter value recomputes the title; the
            // subscription ends on deactivation.
            this.WhenActivated(d => { this.WhenAnyValue(x => x.Parameter).Subscribe(UpdateTitle).DisposeWith(d); });

            // Example: RoadName "A12" with Hmp null gives false; setting Hmp to 3.4 makes it true,
            // and a RoadName of only spaces turns it false again.
            _saveMainRoadButtonEnabled = this
                .WhenAnyValue(x => x.RoadName, x => x.Hmp, (road, hmp) => !string.IsNullOrWhiteSpace(road) && hmp.HasValue)
                .ToProperty(this, x => x.SaveMainRoadButtonEnabled)
                .DisposeWith(_disposables);

            // Only two choices are offered, each labelled with the enum name and holding the
            // Direction value itself.
            DirectionList = new ReadOnlyObservableCollection<OptionValue>(new ObservableCollection<OptionValue>(
                new List<OptionValue>
                {
                    new OptionValue(Direction.EastBound.ToString("G"), Direction.EastBound),
                    new OptionValue(Direction.WestBound.ToString("G"), Direction.WestBound)
                }));

            SaveAddressLocationDetails = commandCreator.CreateFromTask(OnSaveAddressLocationDetails);
            SaveMainRoadLocationDetails = commandCreator.CreateFromTask(OnSaveMainRoadLocationDetails);
            AutoFillByPostalCode = commandCreator.CreateFromTask(OnAutoFillByPostalCode);
            SearchForKnownLocation = commandCreator.CreateFromTask(OnSearchForKnownLocation);
            Cancel = commandCreator.CreateFromTask(OnCancel);
            SessionToken = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Must run after Parameter is set, because it reads Parameter without a null check; only
        /// Location may be absent, in which case the text fields become null and the defaults below
        /// apply.
        /// </summary>
        public Task InitializeAsync()
        {
            // Matches the stored direction text against each entry's enum value name, so a stored
            // "WestBound" selects the second entry.
            var direction = DirectionList.FirstOrDefault(x => x.Value.ToString() == Parameter.Location?.MainRoad?.Direction);

            // When nothing matches, including when there is no main road, the EastBound entry is
            // selected; that entry is always in DirectionList.
            if (direction.Value == null)
                direction = DirectionList.First(x => x.Value.ToString() == Direction.EastBound.ToString("G"));

            Name = Parameter.Location?.Name;
            StreetName = Parameter.Location?.Address?.StreetName;
            HouseNumber = Parameter.Location?.Address?.HouseNumber;
            PostalCode = Parameter.Location?.Address?.PostalCode;
            City = Parameter.Location?.Address?.City;
            EmailAddress = Parameter.EmailAddress;
            // A location without a country code falls back to DEFAULT_COUNTRY_CODE.
            Country = CountryProvider.TryFindByCode(Parameter.Location?.Address?.CountryCode ?? DEFAULT_COUNTRY_CODE);

            RoadName = Parameter.Location?.MainRoad?.RoadName;
            SelectedDirection = direction;
            Hmp = Parameter.Location?.MainRoad?.Hmp;
            Addition = Parameter.Location?.MainRoad?.Addition;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the search dialog with the current name and country. On a successful pick it loads
        /// that result's details with the same session token and replaces the address fields,
        /// coordinates, email address and PlaceId with them. A cancelled search leaves every field
        /// as it was.
        /// </summary>
        private async Task OnSearchForKnownLocation()
        {
            var result = await _navigationService.OpenDialog<LocationSearchDialogViewModel, LocationSearchParameter, LocationSearchDialogResult>
                (new LocationSearchParameter { Name = Name, CountryCode = Country?.Code, SessionToken = SessionToken });

            // A null result or Success false means the user closed the search without a pick.
            if (result?.Success ?? false)
            {
                LocationSearchResultDetails locationDetails;

                try
                {
                    locationDetails = await _driverService.GetLocationSearchResultDetails(result.SearchResult.Source, result.SearchResult.Reference, SessionToken);
                }
                catch (ApiException ex)
                {
                    // Only ApiException is handled here: the failure is logged, tracked and shown,
                    // and the method returns before any field is changed.
                    _log.LogError($"Loading location details from {result.SearchResult.Source:G} for {result.SearchResult.Reference} threw an exception: {ex}", ex);
                    ErrorTracker.TrackError(ex);
                    await _userDialogs.AlertAsync(AppResource.load_location_details_error);
                    return;
                }

                // The name comes from the picked search result, while the remaining fields come
                // from the loaded details.
                Name = result.SearchResult.Name;
                StreetName = locationDetails.Address?.StreetName;
                HouseNumber = locationDetails.Address?.HouseNumber;
                City = locationDetails.Address?.City;
                PostalCode = locationDetails.Address?.PostalCode;
                Country = CountryProvider.TryFindByCode(locationDetails.Address?.CountryCode ?? DEFAULT_COUNTRY_CODE);

                Latitude = locationDetails.Latitude;
                Longitude = locationDetails.Longitude;
                EmailAddress = locationDetails.EmailAddress;
                PlaceId = locationDetails.GooglePlaceId;
                // A result with a Google place id is marked GooglePlace so that save keeps
                // PlaceId; otherwise the mode is Result and save drops PlaceId.
                AutoCompleteMode = string.IsNullOrEmpty(locationDetails.GooglePlaceId)
                    ? AutoCompleteMode.Result
                    : AutoCompleteMode.GooglePlace;
            }
        }

        /// <summary>
        /// Looks up the trimmed postal code through the Google place service. It overwrites street,
        /// postal code, city and country from the match's address components and keeps house
        /// number, name and email address.
        /// </summary>
        private async Task OnAutoFillByPostalCode()
        {
            if (string.IsNullOrEmpty(PostalCode))
                return;

            //don't try to fetch result when postalcode doesn't have a correct length yet (6 required for NL)
            if (PostalCode?.Trim().Length < 6)
                return;

            // The trimmed value is sent, while PostalCode itself keeps any surrounding spaces
            // until the lookup replaces it.
            var geoResult = await _googlePlaceService.FindByPostalCode(PostalCode.Trim());

            // When there is no match, all fields stay unchanged.
            if (!geoResult.IsSome()) return;

            var typedAddress = TypedAddressComponents.Create(geoResult.Value().AddressComponents);
            StreetName = typedAddress.StreetName;
            // PostalCode is replaced with the value from the lookup's components, which may be
            // written differently from what was typed.
            PostalCode = typedAddress.PostalCode;
            City = typedAddress.City;
            Country = CountryProvider.TryFindByCode(typedAddress.CountryCode);

            // Coordinates from an earlier search pick are cleared because they belong to the old
            // address; the saved address then has no coordinates.
            Latitude = null;
            Longitude = null;
            // PostalCode mode means save drops any PlaceId left from an earlier search.
            AutoCompleteMode = AutoCompleteMode.PostalCode;
        }

        /// <summary>
        /// Only city, country name and country code are required; street, house number, name and
        /// postal code may be empty. A null Country makes both country items null, so the check
        /// fails.
        /// </summary>
        private bool CheckIfFormCorrectlyFilled()
        {
            var items = new[] { _city, _country?.Name, _country?.Code };
            return items.All(item => !string.IsNullOrEmpty(item));
        }

        private async Task OnCancel()
        {
            // Closes with a cancel result before disposing, so the caller gets its result first.
            await _navigationService.CloseDialog(this, EditLocationResult.Cancel());
            _disposables.Dispose();
        }

        private async Task OnSaveAddressLocationDetails()
        {
            // On failure the dialog stays open so the user can finish the fields.
            if (!CheckIfFormCorrectlyFilled())
            {
                //dialog that says that the location details haven't been correctly filled yet
                await _userDialogs.AlertAsync(AppResource.location_page_fields_not_correctly_filled);
                return;
            }

            // Reads the backing fields directly; _country cannot be null here, because the check
            // above requires its name and code.
            await _navigationService.CloseDialog(this, new EditLocationResult(new AddressModel
            {
                Name = _name,
                PostalCode = _postalCode,
                HouseNumber = _houseNumber,
                StreetName = _streetName,
                City = _city,
                Country = _country.Name,
                CountryCode = _country.Code,
                PlaceId = AutoCompleteMode == AutoCompleteMode.GooglePlace ? _placeId : null,
                Latitude = Latitude,
                Longitude = Longitude,
                EmailAddress = _emailAddress
            }));

            _disposables.Dispose();
        }

        /// <summary>
        /// Builds a MainRoadModel from the main-road fields; Hmp.Value requires Hmp to be set,
        /// which is the same condition SaveMainRoadButtonEnabled checks.
        /// </summary>
        private async Task OnSaveMainRoadLocationDetails()
        {
            var direction = Direction.EastBound;

            // The selected value is turned back into a Direction by parsing its text, so an entry
            // holding WestBound yields Direction.WestBound; without a selected value EastBound is
            // kept.
            if (SelectedDirection.Value != null)
                direction = (Direction)Enum.Parse(typeof(Direction), SelectedDirection.Value.ToString());

            await _navigationService.CloseDialog(this, new EditLocationResult(new MainRoadModel
            {
                RoadName = RoadName,
                Hmp = Hmp.Value,
                Direction = direction,
                Addition = Addition
            }));

            _disposables.Dispose();
        }

        /// <summary>
        /// Uses the lower-cased role name as the resource key, so LocationRole.Destination looks up
        /// "destination".
        /// </summary>
        private void UpdateTitle(EditAddressParameters x) => Title = AppResource.ResourceManager.GetString(Parameter?.LocationRole.ToString("G").ToLower());
    }
}
