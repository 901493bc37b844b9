/*
 * Drives the two-page IM wizard with fixed positions: the report-situation page at index 0 and the
 * license-plates page at index 1, cast during AttachToWizard. Leaving the first page passes its
 * selected vehicle count to the second. Answers are collected from every page.
 */
using System.Collections.Generic;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.ViewModels.Wizard;
using Answer = DriverApp.Services.Api.Dto.Answer;

namespace DriverApp.Services.Implementations.Wizard.Behaviors
{
    public class IMActivityWizardBehavior : IWizardNavigationStrategy, IAnswerCollector
    {
        private IMLicensePlatesQuestionViewModel _licensePlatesPage;
        private IMReportSituationQuestionViewModel _reportSituationPage;
        private IWizard _wizard;

        public IReadOnlyCollection<Answer> GetAnswers()
        {
            var answers = new List<Answer>();
            foreach (var page in _wizard.Pages)
            {
                page.TryGetAnswers(answers);
            }

            return answers;
        }

        public int GetIndexOfNextPage()
        {
            var page = _wizard.CurrentPage;

            if (page == _reportSituationPage)
            {
                // The vehicle count is pushed on each forward step from the report page, so the
                // plates page reflects the latest selection.
                _licensePlatesPage.SetVehicleCount(_reportSituationPage.GetSelectedVehicleCount());
                return 1;
            }

            // From any other page int.MaxValue is returned, the same value the dynamic behaviors
            // return when there is no next page.
            return int.MaxValue;
        }

        public int GetIndexOfPreviousPage()
        {
            if (_wizard.CurrentPageIndex == 0)
            {
                return -1;
            }

            return _wizard.CurrentPageIndex - 1;
        }

        public int GetProgress()
        {
            return 100 / _wizard.Pages.Count * (_wizard.CurrentPageIndex + 1);
        }

        public void AttachToWizard(IWizard wizard)
        {
            this._wizard = wizard;

            // The casts require the page list in the order CreateImPages builds it; any other
            // order throws InvalidCastException here.
            _reportSituationPage = (IMReportSituationQuestionViewModel)_wizard.Pages[0];
            _licensePlatesPage = (IMLicensePlatesQuestionViewModel)_wizard.Pages[1];
        }
    }
}
