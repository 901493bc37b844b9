/*
 * Shows the driver and insurance holder details for the activity of the parent view model, and
 * opens an edit dialog with them. The constructor starts one load of the insurance company list.
 * An unauthorized response is only logged as a warning; any other failure is also tracked and
 * shown as a toast, and the earlier list is kept. While the tab is active, refresh events for the
 * parent's activity replace both detail objects on the main thread. They also recompute the
 * coverage name, the valid-till text and whether the driver is also the insurance holder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Extensions;
using DriverApp.Models;
using DriverApp.Models.Results;
using DriverApp.Resources.Localization;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Events;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using PersonDetails = DriverApp.Domain.PersonDetails;

namespace DriverApp.ViewModels.DriverTab
{
    public class DriverViewModel : TabViewModel
    {
        private readonly IDriverService _driverService;
        private readonly IInsuranceCompaniesService _insuranceCompaniesService;
        private readonly INavigationService _navigationService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<DriverViewModel> _logger;

        /// <summary>
        /// Starts empty, so the edit dialog receives an empty list if it opens before the load
        /// finishes or after a failed load. The load assigns a new list rather than filling this
        /// one, so an already open dialog keeps the list it was given.
        /// </summary>
        private List<InsuranceCompany> _insuranceCompanies = new List<InsuranceCompany>();
        private PersonDetails _driverDetails;
        private bool _driverIsInsuranceHolder;
        private PersonDetails _insuranceDetails;
        private string _typeOfCoverageName;
        private string _validTillDate;

        public PersonDetails DriverDetails
        {
            get => _driverDetails;
            set => this.RaiseAndSetIfChanged(ref _driverDetails, value);
        }

        public bool DriverIsInsuranceHolder
        {
            get => _driverIsInsuranceHolder;
            set => this.RaiseAndSetIfChanged(ref _driverIsInsuranceHolder, value);
        }

        public PersonDetails InsuranceDetails
        {
            get => _insuranceDetails;
            set => this.RaiseAndSetIfChanged(ref _insuranceDetails, value);
        }

        public ReactiveCommand<Unit, Unit> LoadInsuranceCompanyList { get; }
        public ReactiveCommand<Unit, Unit> OpenEditDriverPage { get; }

        public string TypeOfCoverageName
        {
            get => _typeOfCoverageName;
            set => this.RaiseAndSetIfChanged(ref _typeOfCoverageName, value);
        }

        public string ValidTillDate
        {
            get => _validTillDate;
            set => this.RaiseAndSetIfChanged(ref _validTillDate, value);
        }

        public DriverViewModel(IDriverService driverService, IInsuranceCompaniesService insuranceCompaniesService,
            INavigationService navigationService, IUserDialogs userDialogs, ICommandCreator commandCreator,
            ILogger<DriverViewModel> logger)
        {
            _navigationService = navigationService;
            _userDialogs = userDialogs;
            _logger = logger;
            _insuranceCompaniesService = insuranceCompaniesService;
            _driverService = driverService;

            LoadInsuranceCompanyList = commandCreator.CreateFromTask(OnLoadInsuranceCompanyList);
            OpenEditDriverPage = commandCreator.CreateFromTask(OnOpenEditDriverPage);

            // Starts the load in the constructor, before activation; failures are caught inside
            // the handler.
            LoadInsuranceCompanyList.Execute().Subscribe();

            this.WhenActivated(
                d =>
                    _driverService.Events
                        .ActivityDetailsRefreshed
                        .Where(x =>x?.ActivityId is not null && x.ActivityId == ParentViewModel.Parameter.ActivityId)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(
                            x =>
                            {
                                // Missing details become empty PersonDetails so
                                // SetUiBindableValues can read them without null checks; both must
                                // be set before it runs because it compares them.
                                InsuranceDetails = x.Activity.InsuranceDetails?.AsDriverDetails() ?? new PersonDetails();
                                DriverDetails = x.Activity.DriverDetails?.AsDriverDetails() ?? new PersonDetails();
                                SetUiBindableValues();
                            })
                        .DisposeWith(d));
        }

        private async Task OnOpenEditDriverPage()
        {
            var parameters = new DriverEditParameter
            {
                Parameter = ParentViewModel.Parameter,
                DriverDetails = DriverDetails,
                InsuranceDetails = InsuranceDetails,
                DriverIsInsuranceHolder = DriverIsInsuranceHolder,
                InsuranceCompanies = _insuranceCompanies
            };
            // The dialog result is ignored; this tab changes only when a refresh event arrives.
            await _navigationService.OpenDialog<DriverEditViewModel, DriverEditParameter, DialogResult>(parameters);
        }

        private async Task OnLoadInsuranceCompanyList()
        {
            try
            {
                _insuranceCompanies = await _insuranceCompaniesService.GetInsuranceCompanyList();
            }
            catch (ApiException ex) when (ex.StatusCode == HttpStatusCode.Unauthorized)
            {
                // An unauthorized response is logged as a warning only, with no tracking and no
                // toast.
                _logger.LogWarning(ex, "Unauthorized to load insurance companies list");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to load insurance companies list");
                ErrorTracker.TrackError(ex);
                _userDialogs.Toast(AppResource.insurance_companies_loading_failed_toast);
            }
        }

        private void SetUiBindableValues()
        {
            // The coverage enum is turned into a resource key and looked up in the current
            // AppResource culture; ResourceManager.GetString yields null for a missing key.
            if (InsuranceDetails.TypeOfCoverage.HasValue)
            {
                TypeOfCoverageName = AppResource.ResourceManager.GetString(
                    InsuranceDetails.TypeOfCoverage.Value.ToTranslationKey(),
                    AppResource.Culture);
            }

            if (!InsuranceDetails.ValidTillDate.HasValue)
            {
                ValidTillDate = AppResource.driver_no_valid_till_date;
            }
            else
            {
                // Uses a fixed day/month/year pattern with the invariant culture, so the text
                // looks the same whatever the device culture is.
                ValidTillDate = InsuranceDetails.ValidTillDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            DriverIsInsuranceHolder = CheckInsurerDriverSamePerson();
        }
        
        /// <summary>
        /// Returns true only when name, address and postal code are equal in both records and none
        /// of them is null or empty. Two empty records are equal, but the empty check makes the
        /// result false. Comparison is exact and case-sensitive, so "Main St" and "main st" give
        /// false.
        /// </summary>
        private bool CheckInsurerDriverSamePerson()
        {            
            if (InsuranceDetails.Name == DriverDetails.Name && 
                InsuranceDetails.Address == DriverDetails.Address &&
                InsuranceDetails.PostalCode == DriverDetails.PostalCode)
            {
                if (string.IsNullOrEmpty(InsuranceDetails.Name) || 
                    string.IsNullOrEmpty(InsuranceDetails.Address) || 
                    string.IsNullOrEmpty(InsuranceDetails.PostalCode))
                {
                    return false;
                }
                
                return true;
            }

            return false;
        }
    }
}
