/*
 * Routes the salvage wizard from the salvage question page either through depot selection or
 * straight to the cause page, then to comments. It replaces the base behavior's sequence each time
 * that page is left.
 */
using DriverApp.Services.Api.Dto;

namespace DriverApp.Services.Implementations.Wizard.Behaviors
{
    public class SalvageWizardBehavior : DynamicWizardBehaviorBase
    {
        private readonly Domain.ActivityDetails _activityDetails;

        public SalvageWizardBehavior(Domain.ActivityDetails activityDetails)
        {
            _activityDetails = activityDetails;
        }
        public override int GetIndexOfNextPage()
        {
            CheckAttachedToWizard();

            var currentPage = Wizard.CurrentPage;

            if (currentPage is ViewModels.Wizard.SalvageQuestionViewModel resultQuestionVm)
            {
                // With the factory's order [salvage 0, depot 1, cause 2, comments 3], going to a
                // depot without an interim location gives [0, 1, 2, 3] and next index 1. Otherwise
                // the sequence is [0, 2, 3] and the next index is 2.
                if (resultQuestionVm.IsGoingToDepot() && !_activityDetails.HasInterimLocation)
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.SalvageQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.SelectDepotQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CauseQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }
                else
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.SalvageQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CauseQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }
            }

            return base.GetIndexOfNextPage();
        }
    }
}
