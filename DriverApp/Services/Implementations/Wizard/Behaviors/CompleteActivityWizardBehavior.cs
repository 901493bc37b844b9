/*
 * Routes the general complete-activity wizard from the unload location page either to depot
 * selection and then comments, or straight to comments, depending on the unload answer. It does
 * this by replacing the base behavior's page sequence before asking it for the next index.
 */
namespace DriverApp.Services.Implementations.Wizard.Behaviors
{
    public class CompleteActivityWizardBehavior : DynamicWizardBehaviorBase
    {
        private readonly Domain.ActivityDetails _activityDetails;

        public CompleteActivityWizardBehavior(Domain.ActivityDetails activityDetails)
        {
            this._activityDetails = activityDetails;
        }

        public override int GetIndexOfNextPage()
        {
            CheckAttachedToWizard();

            var currentPage = Wizard.CurrentPage;
            if (currentPage is ViewModels.Wizard.UnloadLocationQuestionViewModel locationQuestionVm)
            {
                // With the factory's order [unload 0, depot 1, comments 2], going to a depot
                // without an interim location gives [0, 1, 2] and next index 1. Any other answer
                // gives [0, 2] and next index 2.
                if (locationQuestionVm.IsGoingToDepot() && 
                    !_activityDetails.HasInterimLocation)
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.UnloadLocationQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.SelectDepotQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }
                else
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.UnloadLocationQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }
            }

            return base.GetIndexOfNextPage();
        }
    }
}
