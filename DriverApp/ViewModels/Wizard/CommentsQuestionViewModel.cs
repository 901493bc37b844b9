/*
 * Collects a customer-facing comment and an internal comment and reports both as answers. The
 * customer comment becomes mandatory when the cause stored in the shared ICauseHelperService
 * starts with "Anders"; CauseAndSolutionQuestionViewModel writes that value when a cause is
 * picked. IsValid shows an alert and refuses when that comment is missing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using ReactiveUI;

namespace DriverApp.ViewModels.Wizard
{
    public class CommentsQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        /// <summary>
        /// The true flag of Obsolete makes any use of this constant a build error.
        /// </summary>
        [System.Obsolete("AO-10352: Other_Comments will not be used in the future anymore, but the backend will still handle it for older app-versions", true)]
        private const string QUESTION_ID = "OTHER_COMMENT";
        private const string COMMENTS_TO_CUSTOMER = "COMMENTS_TO_CUSTOMER";
        private const string INTERNAL_COMMENTS = "INTERNAL_COMMENTS";
        private readonly ICauseHelperService _causeHelperService;
        private readonly IUserDialogs _userDialogs;

	    public CommentsQuestionViewModel(ICauseHelperService causeHelperService, IUserDialogs userDialogs)
	    {
		    _causeHelperService = causeHelperService;
		    _userDialogs = userDialogs;
	    }

        /// <summary>
        /// Evaluated on each read and never raised as a property change. It needs the helper's
        /// SelectedCause to be set, because StartsWith on null throws.
        /// </summary>
        public bool CommentsToCustomerIsRequired => _causeHelperService.SelectedCause.StartsWith("Anders");

        private string _commentsToCustomer;
        public string CommentsToCustomer
        {
            get => _commentsToCustomer;
            set => this.RaiseAndSetIfChanged(ref _commentsToCustomer, value);
        }

        private string _internalComments;

        public string InternalComments
        {
            get => _internalComments;
            set => this.RaiseAndSetIfChanged(ref _internalComments, value);
        }


        public void TryGetAnswers(IList<Answer> answers)
        {
            // Both answers are always added, even when their values are null.
            answers.Add(new Answer { QuestionId = COMMENTS_TO_CUSTOMER, Value = _commentsToCustomer });
            answers.Add(new Answer { QuestionId = INTERNAL_COMMENTS, Value = _internalComments });
        }

        public async Task<bool> IsValid()
        {
            if (!CommentsToCustomerIsRequired)
            {
                return true;
            }
            // IsNullOrEmpty lets a whitespace-only comment pass.
            if (string.IsNullOrEmpty(CommentsToCustomer))
            {
                await _userDialogs.AlertAsync(AppResource.questions_comments_to_customer_required);
                return false;
            }
            return true;
        }
    }
}
