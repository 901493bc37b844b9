/*
 * Builds a wizard for one activity. It loads the activity details, picks the page set and
 * navigation behavior from the activity type, and fetches the lists those pages need. The same
 * behavior instance is passed as both navigation strategy and answer collector, so routing and
 * answer gathering share one page sequence. IM activities, breakdowns and salvage get their own
 * behaviors; every other type gets the complete-activity wizard.
 */
using System.Threading.Tasks;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Implementations.Wizard.Behaviors;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.Models;
using DriverApp.Services.Interfaces;
using JobActivityType = DriverApp.Domain.JobActivityType;

namespace DriverApp.Services.Implementations.Wizard
{
    public class WizardFactory : IWizardFactory
    {
        private readonly IDriverService _driverService;
        private readonly ICauseAndSolutionsService _causeAndSolutionsService;
        private readonly IWizardPageFactory _wizardPageFactory;
        private readonly ICauseHelperService _causeHelperService;

        public WizardFactory(
            IDriverService driverService,
            ICauseAndSolutionsService causeAndSolutionsService,
            IWizardPageFactory wizardPageFactory,
            ICauseHelperService causeHelperService)
        {
            _driverService = driverService;
            _causeAndSolutionsService = causeAndSolutionsService;
            _wizardPageFactory = wizardPageFactory;
            _causeHelperService = causeHelperService;
        }

        public async Task<IWizard> Create(ActivityIdParameter parameters)
        {
            var details = await _driverService.GetActivityDetails(parameters.ActivityId).ConfigureAwait(false);

            // No details means no wizard; callers get null rather than an exception.
            if (details is null)
            {
                return null;
            }

            // The selected cause on the cause helper service is reset before any pages, some of
            // which are given that service, are created.
            _causeHelperService.SelectedCause = string.Empty;

            if (details.ActivityType == JobActivityType.ImActivity || details.ActivityType == JobActivityType.Im)
            {
                var imPages = _wizardPageFactory.CreateImPages(details);
                var imActivityWizardBehavior = new IMActivityWizardBehavior();

                // Both the strategy and collector arguments are the same object, which casts the
                // two IM pages when attached.
                return new Wizard(imActivityWizardBehavior, imPages, imActivityWizardBehavior);
            }

            if (details.ActivityType == JobActivityType.BreakDownActivity)
            {
                // The three requests are started before any is awaited, so they run at the same
                // time. After WhenAll every task has completed, so reading Result does not block,
                // and a failure in any of them is thrown from the await.
                var depotListtask = _driverService.GetDepots();
                var causeAndSolutionListTask = _causeAndSolutionsService.GetCauseAndSolutions();
                var transportAfterFirstServiceTask = _driverService.GetOrderHasTransportAfterFirstService(details.Id);

                await Task.WhenAll(
                            depotListtask,
                            causeAndSolutionListTask,
                            transportAfterFirstServiceTask)
                    .ConfigureAwait(false);

                var pages = _wizardPageFactory.CreateBreakdownAssistancePages(details, parameters, depotListtask.Result, causeAndSolutionListTask.Result, transportAfterFirstServiceTask.Result);
                var breakdownAssistanceWizardBehavior = new BreakdownAssistanceWizardBehavior(details);

                return new Wizard(breakdownAssistanceWizardBehavior, pages, breakdownAssistanceWizardBehavior);
            }

            if (details.ActivityType == JobActivityType.SalvageActivity)
            {
                // Uses the same concurrent loading as the breakdown path, but the pages come from
                // CreateSalvagePages.
                var depotListtask = _driverService.GetDepots();
                var causeAndSolutionListTask = _causeAndSolutionsService.GetCauseAndSolutions();
                var transportAfterFirstServiceTask = _driverService.GetOrderHasTransportAfterFirstService(details.Id);

                await Task.WhenAll(
                            depotListtask,
                            causeAndSolutionListTask,
                            transportAfterFirstServiceTask)
                    .ConfigureAwait(false);

                var pages = _wizardPageFactory.CreateSalvagePages(details, parameters, depotListtask.Result, causeAndSolutionListTask.Result, transportAfterFirstServiceTask.Result);
                var salvageWizardBehavior = new SalvageWizardBehavior(details);

                return new Wizard(salvageWizardBehavior, pages, salvageWizardBehavior);
            }

            {
                // Any other activity type lands here; no cause list is fetched because these pages
                // have no cause question.
                var depotListtask = _driverService.GetDepots();
                var transportAfterFirstServiceTask = _driverService.GetOrderHasTransportAfterFirstService(details.Id);

                await Task.WhenAll(depotListtask, transportAfterFirstServiceTask).ConfigureAwait(false);


                var pages = _wizardPageFactory.CreatePages(details, parameters, depotListtask.Result, transportAfterFirstServiceTask.Result);
                var completeActivityWizardBehavior = new CompleteActivityWizardBehavior(details);

                return new Wizard(completeActivityWizardBehavior, pages, completeActivityWizardBehavior);
            }
        }
    }
}
