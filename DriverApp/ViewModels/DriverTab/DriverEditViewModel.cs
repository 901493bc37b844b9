/*
 * Lets a dialog edit the driver and insurance-holder details of an order activity and save them.
 * Assigning Parameter fills the bindable properties from the passed-in data, while the coverage
 * choices are built once in the constructor. UpdateInsuranceInformation writes the chosen coverage
 * into InsuranceDetails. It then sends both person records, the holder flag and the current
 * position to the driver service, and closes the dialog with Ok only when the service reports
 * success. Cancel closes it with a Cancel result, and switching DriverIsInsuranceHolder on copies
 * the driver's contact fields over the insurance holder's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.DriverPage;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using DynamicData;
using Microsoft.Extensions.Logging;
using Plugin.Geolocator.Abstractions;
using ReactiveUI;
using PersonDetails = DriverApp.Domain.PersonDetails;

namespace DriverApp.ViewModels.DriverTab
{
    /// <summary>
    ///     View model for editing driver data.
    /// </summary>
    /// <seealso cref="BaseViewModel" />
    /// <seealso cref="IDialog{DriverEditParameter, DialogResult}" />
    public class DriverEditViewModel
        : BaseViewModel,
            IDialog<DriverEditParameter, DialogResult>
    {
        private readonly IDriverService _driverService;

        private readonly IGpsLocationService _gpsLocationService;

        private readonly INavigationService _navigationService;

        private readonly ILogger<DriverEditViewModel> _logger;

        private readonly IUserDialogs _userDialogs;

        private PersonDetails _driverDetails;

        private bool _driverIsInsuranceHolder;


        private PersonDetails _insuranceDetails;

        private DriverEditParameter _parameter;

        private CoverageItem? _selectedCoverageItem;

        /// <summary>
        /// Filled with five fixed entries by the constructor; Add calls on the list change it in
        /// place without raising a property change.
        /// </summary>
        private List<CoverageItem> _coverageList = new List<CoverageItem>();

        /// <summary>
        ///     List of all types of coverage.
        /// </summary>
        public List<CoverageItem> CoverageList
        {
            get => _coverageList;
            set => this.RaiseAndSetIfChanged(ref _coverageList, value);
        }

        /// <summary>
        ///     The details of the driver.
        /// </summary>
        public PersonDetails DriverDetails
        {
            get => _driverDetails;
            set => this.RaiseAndSetIfChanged(ref _driverDetails, value);
        }

        /// <summary>
        ///     Indicate whether the driver and the insurance holder are the same or not.
        /// </summary>
        public bool DriverIsInsuranceHolder
        {
            get => _driverIsInsuranceHolder;
            set
            {
                this.RaiseAndSetIfChanged(ref _driverIsInsuranceHolder, value);

                // The check reads the field after the set, so the copy runs every time true is
                // assigned, even when the value was already true; assigning false leaves
                // InsuranceDetails as it is.
                if (_driverIsInsuranceHolder)
                {
                    ChangeDriverToInsurer();
                }
            }
        }

        /// <summary>
        ///     List of all insurance companies.
        /// </summary>
        public ObservableCollection<InsuranceCompanyItem> InsuranceCompanyList { get; } =
            new ObservableCollection<InsuranceCompanyItem>();

        /// <summary>
        ///     The details of the insurance.
        /// </summary>
        public PersonDetails InsuranceDetails
        {
            get => _insuranceDetails;
            set => this.RaiseAndSetIfChanged(ref _insuranceDetails, value);
        }

        /// <summary>
        ///     The currently selected coverage.
        /// </summary>
        public CoverageItem? SelectedCoverageItem
        {
            get => _selectedCoverageItem;
            set => this.RaiseAndSetIfChanged(ref _selectedCoverageItem, value);
        }

        /// <summary>
        ///     Update the insurance Information.
        /// </summary>
        public ReactiveCommand<Unit, Unit> UpdateInsuranceInformation { get; }

        /// <summary>
        ///     Cancel action of view model.
        /// </summary>
        public ReactiveCommand<Unit, Unit> Cancel { get; }

        /// <summary>
        ///     Task for the return parameter.
        /// </summary>
        public TaskCompletionSource<DialogResult> Result { get; } = new TaskCompletionSource<DialogResult>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>
        /// Setting this reloads every bindable property from the new value; a null value would
        /// throw in InitializeUiBindableProperties, since it reads _parameter without a check.
        /// </summary>
        public DriverApp.Models.Results.DriverEditParameter Parameter
        {
            get => _parameter;
            set
            {
                this.RaiseAndSetIfChanged(ref _parameter, value);
                InitializeUiBindableProperties();
            }
        }

        public DriverEditViewModel(
            IUserDialogs userDialogs,
            IGpsLocationService gpsLocationService,
            IDriverService driverService,
            INavigationService navigationService,
            ICommandCreator commandCreator,
            ILogger<DriverEditViewModel> logger)
        {
            _navigationService = navigationService;
            _logger = logger;

            _userDialogs = userDialogs;
            _gpsLocationService = gpsLocationService;
            _driverService = driverService;

            // The coverage choices do not depend on Parameter, so they are built here once, before
            // any parameter arrives.
            AddCoverageItemsToBindableList();

            UpdateInsuranceInformation = commandCreator.CreateFromTask(OnUpdateInsuranceInformation);
            Cancel = commandCreator.CreateFromTask(OnCancel);
        }

        private void AddCoverageItemsToBindableList()
        {
            // List order is Unknown, WA, WAPlus, WACasco, NotInsured, each paired with its
            // localized text.
            CoverageList.Add(new CoverageItem(Coverage.Unknown, AppResource.driver_coverage_unknown));
            CoverageList.Add(new CoverageItem(Coverage.WA, AppResource.driver_coverage_wa));
            CoverageList.Add(new CoverageItem(Coverage.WAPlus, AppResource.driver_coverage_waplus));
            CoverageList.Add(new CoverageItem(Coverage.WACasco, AppResource.driver_coverage_wacasco));
            CoverageList.Add(new CoverageItem(Coverage.NotInsured, AppResource.driver_coverage_notinsured));
        }

        private async Task OnUpdateInsuranceInformation()
        {
            // The position is fetched before saving and passed to the service as it comes back,
            // without checks here.
            Position position = await _gpsLocationService.TryGetCurrentLocation();
            if (InsuranceDetails != null)
            {
                // Coverage is copied from the selection only at save time, so changing the
                // selection alone does not touch InsuranceDetails; with no selection the coverage
                // becomes null.
                InsuranceDetails.TypeOfCoverage = _selectedCoverageItem?.Coverage;
            }

            try
            {
                // Parameter.Parameter supplies the order and activity ids; a false result ends up
                // at the same alert as a caught ApiException.
                bool success = await _driverService.UpdateInsuranceInformation(
                    Parameter.Parameter.OrderId,
                    Parameter.Parameter.ActivityId,
                    DriverDetails,
                    InsuranceDetails,
                    DriverIsInsuranceHolder,
                    position
                );

                if (success)
                {
                    _userDialogs.Toast(AppResource.driver_edit_toast_save_success);
                    // Closing with Ok and returning skips the failure alert below.
                    await _navigationService.CloseDialog(this, DialogResult.Ok());
                    return;
                }
            }
            catch (ApiException e)
            {
                _logger.LogError(e, "Failed to save Insurance information");
                ErrorTracker.TrackError(e);
            }

            // Reached when the service returns false or throws ApiException; the dialog stays
            // open, so the user can try again.
            await _userDialogs.AlertAsync(AppResource.driver_edit_toast_save_failed);
        }

        private Task OnCancel()
        {
            return _navigationService.CloseDialog(this, DialogResult.Cancel());
        }

        /// <summary>
        /// Copies nine contact fields one by one onto the existing InsuranceDetails object, leaving
        /// TypeOfCoverage unchanged; both details objects must be non-null.
        /// </summary>
        private void ChangeDriverToInsurer()
        {
            InsuranceDetails.Name = DriverDetails.Name;
            InsuranceDetails.Address = DriverDetails.Address;
            InsuranceDetails.HouseNumber = DriverDetails.HouseNumber;
            InsuranceDetails.PostalCode = DriverDetails.PostalCode;
            InsuranceDetails.City = DriverDetails.City;
            InsuranceDetails.Country = DriverDetails.Country;
            InsuranceDetails.Phone = DriverDetails.Phone;
            InsuranceDetails.CellPhone = DriverDetails.CellPhone;
            InsuranceDetails.Email = DriverDetails.Email;
        }

        private void InitializeUiBindableProperties()
        {
            // Both details are assigned before the holder flag because a true flag runs
            // ChangeDriverToInsurer, which reads both of them.
            InsuranceDetails = _parameter.InsuranceDetails;
            DriverDetails = _parameter.DriverDetails;
            DriverIsInsuranceHolder = _parameter.DriverIsInsuranceHolder;

            // Each company is wrapped with its Name as display text and appended after whatever
            // the collection already holds.
            InsuranceCompanyList.AddRange(_parameter.InsuranceCompanies.Select(x => new InsuranceCompanyItem(x, x.Name)));
            // Picks the entry matching the stored type, e.g. TypeOfCoverage WAPlus selects the
            // third entry; a null or unmatched type yields FirstOrDefault's default.
            SelectedCoverageItem = CoverageList.FirstOrDefault(x => x.Coverage == InsuranceDetails?.TypeOfCoverage);
        }
    }
}
