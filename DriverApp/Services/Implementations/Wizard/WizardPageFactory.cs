/*
 * Creates the question page view models for each kind of wizard and hands each page the services
 * and preloaded data it needs. The page types and order match what the behaviors expect: the
 * dynamic behaviors find pages by exact type, while the IM behavior reads its two pages by
 * position. Pages that may need to set a destination or check a signature get a freshly built
 * helper and validator for each list.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Implementations.Wizard.Helpers;
using DriverApp.Services.Interfaces;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.Models;
using DriverApp.ViewModels.Wizard;
using Microsoft.Extensions.Logging;
using ActivityDetails = DriverApp.Domain.ActivityDetails;
using CauseType = DriverApp.Domain.CauseType;
using IMType = DriverApp.Domain.IMType;

namespace DriverApp.Services.Implementations.Wizard
{
    public class WizardPageFactory : IWizardPageFactory
    {
        private readonly IUserDialogs _dialogService;
        private readonly IDriverService _driverService;
        private readonly IGpsLocationService _locationManager;
        private readonly INavigationService _navigationService;
        private readonly ICauseHelperService _causeHelperService;
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger<WizardPageFactory> _logger;

        public WizardPageFactory(
            IDriverService driverService,
            IUserDialogs dialogService,
            INavigationService navigationService,
            IGpsLocationService locationManager,
            ICauseHelperService causeHelperService,
            IUserDialogs userDialogs,
            ILogger<WizardPageFactory> logger)
        {
            _driverService = driverService;
            _dialogService = dialogService;
            _navigationService = navigationService;
            _locationManager = locationManager;
            _causeHelperService = causeHelperService;
            _userDialogs = userDialogs;
            _logger = logger;
        }


        public IReadOnlyList<IQuestionPage> CreateBreakdownAssistancePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            CauseAndSolutionsDto causeAndSolutions,
            TransportAfterFirstServiceModel transportAfterFirstService)
        {
            var pages = new List<IQuestionPage>();
            // The third argument is true only when the IM details exist with cause type ToProblem
            // and IM type BreakdownAssistance; missing IM details make both ?. comparisons false.
            var resultPage = new BreakdownAssistanceResultQuestionViewModel(
                BuildEnsureValidDestinationIsSetHelper(parameter),
                BuildSignatureValidator(),
                details.ImDetails?.CauseType == CauseType.ToProblem &&
                details.ImDetails?.ImType == IMType.BreakdownAssistance, details, transportAfterFirstService);

            pages.Add(resultPage);

            // The depot page is always added, even though the behavior may leave it out of the
            // route.
            var depotQuestion = new SelectDepotQuestionViewModel(depotList);

            pages.Add(depotQuestion);

            // The cause page and the comments page receive the same cause helper service.
            var causePage = new CauseAndSolutionQuestionViewModel(causeAndSolutions, details.CauseType, _causeHelperService);
            pages.Add(causePage);

            var commentPage = new CommentsQuestionViewModel(_causeHelperService, _userDialogs);
            pages.Add(commentPage);

            return pages;
        }

        public IReadOnlyList<IQuestionPage> CreateSalvagePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            CauseAndSolutionsDto causeAndSolutions,
            TransportAfterFirstServiceModel transportAfterFirstService)
        {
            // Salvage uses the simpler cause page, fed only with the salvage causes from the
            // loaded list, in place of the cause-and-solution page.
            var pages = new List<IQuestionPage>
            {
                new SalvageQuestionViewModel(
                    BuildEnsureValidDestinationIsSetHelper(parameter),
                    BuildSignatureValidator(),
                    details, transportAfterFirstService),
                new SelectDepotQuestionViewModel(depotList),
                new CauseQuestionViewModel(
                    causeAndSolutions.SalvageCauses,
                    details.CauseType),
                new CommentsQuestionViewModel(_causeHelperService, _userDialogs)
            };

            return pages;
        }

        public IReadOnlyList<IQuestionPage> CreatePages(
            ActivityDetails details,
            ActivityIdParameter parameter,
            DepotList depotList,
            TransportAfterFirstServiceModel transportAfterFirstService)
        {
            // The general wizard has three pages and no cause page; CompleteActivityWizardBehavior
            // looks up the unload, depot and comments types.
            var pages = new List<IQuestionPage>
            {
                new UnloadLocationQuestionViewModel(
                    BuildEnsureValidDestinationIsSetHelper(parameter),
                    BuildSignatureValidator(),
                    details,transportAfterFirstService),
                new SelectDepotQuestionViewModel(depotList),
                new CommentsQuestionViewModel(_causeHelperService, _userDialogs)
            };

            return pages;
        }

        public IReadOnlyList<IQuestionPage> CreateImPages(ActivityDetails activityDetails)
        {
            // Order matters: IMActivityWizardBehavior casts index 0 to the report-situation page
            // and index 1 to the license-plates page.
            var pages = new List<IQuestionPage>
            {
                new IMReportSituationQuestionViewModel(_dialogService, activityDetails),
                new IMLicensePlatesQuestionViewModel(activityDetails)
            };

            return pages;
        }

        private EnsureValidDestinationIsSetHelper BuildEnsureValidDestinationIsSetHelper(ActivityIdParameter parameter)
        {
            // Each call creates a new helper bound to the given activity id parameter; it gets
            // _dialogService, not _userDialogs.
            return new EnsureValidDestinationIsSetHelper(
                _driverService,
                _dialogService,
                _navigationService,
                _locationManager,
                _logger,
                parameter);
        }

        /// <summary>
        /// Signature validators also get _dialogService, while comments pages are given
        /// _userDialogs.
        /// </summary>
        private SignatureValidator BuildSignatureValidator() => new SignatureValidator(_dialogService);
    }
}
