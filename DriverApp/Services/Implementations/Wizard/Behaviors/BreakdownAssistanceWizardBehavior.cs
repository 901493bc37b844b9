/*
 * Chooses which question pages a breakdown-assistance wizard visits after the result page, based
 * on the answer given there, and passes that answer on to the cause-and-solution page. Each time
 * the driver leaves the result page, it replaces the page sequence kept by
 * DynamicWizardBehaviorBase before the base picks the next index. Changing the answer and moving
 * forward again therefore rebuilds the route. GetAnswers adds the cause page's answers back in
 * when the chosen route skips that page.
 */
using System.Collections.Generic;
using System.Linq;

namespace DriverApp.Services.Implementations.Wizard.Behaviors
{
    public class BreakdownAssistanceWizardBehavior : DynamicWizardBehaviorBase
    {
        private readonly Domain.ActivityDetails _activityDetails;

        public BreakdownAssistanceWizardBehavior(Domain.ActivityDetails activityDetails)
        {
            _activityDetails = activityDetails;
        }

        public override int GetIndexOfNextPage()
        {
            CheckAttachedToWizard();

            var currentPage = Wizard.CurrentPage;

            // Only the result page changes the route; from any other page the current sequence is
            // followed unchanged.
            if (currentPage is ViewModels.Wizard.BreakdownAssistanceResultQuestionViewModel resultQuestionVm)
            {
                if (resultQuestionVm.IsMovedToSafeLocation())
                {
                    // Moved to a safe location: the route becomes result then comments. With the
                    // factory's order [result 0, depot 1, cause 2, comments 3] the sequence is [0,
                    // 3] and the next index is 3. The success flag is not passed on along this
                    // path.
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.BreakdownAssistanceResultQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());

                    SetMovingToSafeLocation();

                    return base.GetIndexOfNextPage();
                }

                // Depot selection is inserted only when the answer is going to a depot and the
                // activity has no interim location, giving [0, 1, 2, 3] and next index 1.
                // Otherwise the route is result, cause, comments, giving [0, 2, 3] and next index
                // 2.
                if (resultQuestionVm.IsGoingToDepot() && !_activityDetails.HasInterimLocation)
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.BreakdownAssistanceResultQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.SelectDepotQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CauseAndSolutionQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }
                else
                {
                    SetPageOrder(
                        IndexOf<ViewModels.Wizard.BreakdownAssistanceResultQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CauseAndSolutionQuestionViewModel>(),
                        IndexOf<ViewModels.Wizard.CommentsQuestionViewModel>());
                }

                // Every cause-and-solution page in the wizard is told whether the result page
                // reports success.
                SetBreakdownAssistanceIsSuccessful(resultQuestionVm.IsSuccessful());
            }

            return base.GetIndexOfNextPage();
        }

        public override IReadOnlyCollection<Api.Dto.Answer> GetAnswers()
        {
            var collectedAnswers = base.GetAnswers();
            var resultPage = Wizard.Pages.OfType<ViewModels.Wizard.BreakdownAssistanceResultQuestionViewModel>()
                .FirstOrDefault();

            // When the result page reports a move to a safe location, the route for that answer
            // leaves the cause page out, so the base collector skipped it. Its answers are
            // appended to a copy of the collected list.
            if (resultPage?.IsMovedToSafeLocation() == true)
            {
                var causePage = Wizard.Pages
                    .OfType<ViewModels.Wizard.CauseAndSolutionQuestionViewModel>()
                    .FirstOrDefault();

                if (causePage != null)
                {
                    var answer = new List<Api.Dto.Answer>(collectedAnswers);
                    causePage.TryGetAnswers(answer);
                    return answer;
                }
            }

            return collectedAnswers;
        }

        private void SetMovingToSafeLocation()
        {
            var causePage = Wizard.Pages
                .OfType<ViewModels.Wizard.CauseAndSolutionQuestionViewModel>()
                .FirstOrDefault();

            if (causePage != null)
            {
                causePage.IsMovedToSafeLocation = true;
            }
        }

        private void SetBreakdownAssistanceIsSuccessful(bool isSuccessful)
        {
            var pagesAndIndexAsTuple = Wizard.Pages
                .Select((page, index) => (page, index));

            foreach (var (page, _) in pagesAndIndexAsTuple)
            {
                if (page is ViewModels.Wizard.CauseAndSolutionQuestionViewModel causePage)
                {
                    causePage.SetBreakdownIsSuccessful(isSuccessful);
                }
            }
        }
    }
}
