/*
 * Backs the search dialog opened from the location edit dialog. Each search reads the device
 * position, clears the list and asks the driver service for matches, limited by the country code
 * and session token from Parameter. Picking a result closes the dialog with Success true and that
 * result, while cancel closes it with Success false and no result, so the caller reads
 * SearchResult only on success. Parameter must be set before a search runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using ReactiveUI;

namespace DriverApp.ViewModels
{
    public class LocationSearchDialogViewModel :
        BaseViewModel,
        IDialog<LocationSearchParameter, LocationSearchDialogResult>,
        IInitializeParameters<LocationSearchParameter>
    {
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _gpsLocationService;
        private readonly ILogger<LocationSearchDialogViewModel> _logger;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private string _searchText;

        /// <summary>
        /// Continuations run asynchronously, so the code awaiting the chosen result does not run
        /// inline with whatever completes it.
        /// </summary>
        public TaskCompletionSource<LocationSearchDialogResult> Result { get; } =
            new TaskCompletionSource<LocationSearchDialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        public LocationSearchDialogViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IDriverService driverService,
            IGpsLocationService gpsLocationService,
            ICommandCreator commandCreator,
            ILogger<LocationSearchDialogViewModel> logger)
        {
            _userDialogs = userDialogs;
            _driverService = driverService;
            _gpsLocationService = gpsLocationService;
            _logger = logger;
            _navigationService = navigationService;
            SearchResults = new ObservableCollection<LocationSearchResult>();

            PerformSearch = commandCreator.CreateFromTask<string>(OnSearch);
            Cancel = commandCreator.CreateFromTask(OnCancel);
            ItemSelected = commandCreator.CreateFromTask<LocationSearchResult>(OnItemSelected);
        }

        public ReactiveCommand<Unit, Unit> Cancel { get; }
        public ReactiveCommand<string, Unit> PerformSearch { get; }
        public ReactiveCommandBase<LocationSearchResult, Unit> ItemSelected { get; }

        public string SearchText
        {
            get => _searchText;
            set => this.RaiseAndSetIfChanged(ref _searchText, value);
        }

        public ObservableCollection<LocationSearchResult> SearchResults { get; }

        public LocationSearchParameter Parameter { get; set; }

        /// <summary>
        /// Searches with the command argument, not with the SearchText property. The position is
        /// awaited first and passed on as the GPS service returned it.
        /// </summary>
        private async Task OnSearch(string searchText)
        {
            var position = await _gpsLocationService.TryGetCurrentLocation();

            // Clearing before the request means old results disappear even when the request then
            // fails.
            SearchResults.Clear();

            try
            {
                var result = await _driverService.GetLocationSearchResults(searchText, Parameter.CountryCode, Parameter.SessionToken, position);
                SearchResults.AddRange(result);
            }
            catch (Exception e)
            {
                // Any exception is logged, tracked and shown as an alert; the list stays empty and
                // the dialog stays open.
                _logger.LogError(e, "Failed to load location search results");
                ErrorTracker.TrackError(e);
                await _userDialogs.AlertAsync(AppResource.location_search_error);
            }
        }

        private Task OnCancel()
        {
            // Success false with a null SearchResult tells the edit dialog to leave its fields
            // unchanged.
            return _navigationService.CloseDialog(this, new LocationSearchDialogResult
            {
                Success = false,
                SearchResult = null
            });
        }

        /// <summary>
        /// A null selection is ignored and leaves the dialog open; any other item closes it as the
        /// successful result.
        /// </summary>
        private Task OnItemSelected(LocationSearchResult selectedResult)
        {
            if (selectedResult == null)
                return Task.CompletedTask;

            return _navigationService.CloseDialog(this, new LocationSearchDialogResult
            {
                Success = true,
                SearchResult = selectedResult
            });
        }
    }
}
