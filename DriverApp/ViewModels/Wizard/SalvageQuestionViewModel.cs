/*
 * Wizard page that asks how the vehicle was salvaged and records the choice as the ACTIVITY_RESULT
 * answer. Option values are JobActivityResultType names stored as strings, and SelectedValueIs
 * compares against those names. When the order has transport after the first service, only the
 * depot option is offered. Otherwise own strength, depot and final destination are offered in that
 * order, and the first is preselected. IsValid checks the destination for the final-destination
 * choice and also checks the road assistance signature.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DriverApp.Domain;
using DriverApp.Models.Wizard;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Implementations.Wizard.Helpers;
using DriverApp.Services.Interfaces;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;
using OptionValue = DriverApp.Models.Wizard.OptionValue;

namespace DriverApp.ViewModels.Wizard
{
    public class SalvageQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        private const string QUESTION_ID = "ACTIVITY_RESULT";

        private readonly ActivityDetails _activityDetails;
        private readonly EnsureValidDestinationIsSetHelper _ensureValidDestinationIsSetHelper;
        private readonly ISignatureValidator _signatureValidator;
        private object _selectedValue;

        public ObservableCollection<OptionValue> Options { get; }

        public object SelectedValue
        {
            get => _selectedValue;
            set => this.RaiseAndSetIfChanged(ref _selectedValue, value);
        }

        public SalvageQuestionViewModel(EnsureValidDestinationIsSetHelper ensureValidDestinationIsSetHelper, ISignatureValidator signatureValidator, ActivityDetails activityDetails, TransportAfterFirstServiceModel transportAfterFirstService)
        {
            _activityDetails = activityDetails;
            _ensureValidDestinationIsSetHelper = ensureValidDestinationIsSetHelper;
            _signatureValidator = signatureValidator;

            List<OptionValue> options = new List<OptionValue>();
            // This condition and the one below test the same flag, so the list holds either one
            // option or three.
            if (!transportAfterFirstService.OrderHasTransportAfterFirstService)
            {
                options.Add(new OptionValue
                {
                    Label = AppResource.questions_salvage_own_strength,
                    Value = JobActivityResultType.CalledHelp.ToString("G")
                });
            }

            options.Add(new OptionValue
            {
                Label = AppResource.questions_salvage_depot,
                Value = JobActivityResultType.TransportToDepot.ToString("G")
            });

            if (!transportAfterFirstService.OrderHasTransportAfterFirstService)
            {
                    options.Add(new OptionValue
                    {
                        Label = AppResource.questions_salvage_finaldestination,
                        Value = JobActivityResultType.TransportToDestination.ToString("G")
                    });
            }

            // Preselects the first option: own strength, or depot when depot is the only option.
            this.SelectedValue = options[0].Value;

            Options = new ObservableCollection<OptionValue>();
            this.Options.AddRange(options);
        }

        public void TryGetAnswers(IList<Answer> answers)
        {
            // The cast to string fits because every option value is a string. A null selection
            // gives a null answer value.
            answers.Add(new Answer
            {
                QuestionId = QUESTION_ID,
                Value = (string) _selectedValue
            });
        }

        public async Task<bool> IsValid()
        {
            // The two checks are awaited one after the other. The signature check runs even when
            // the destination check has already failed, and the result is true only when both
            // pass.
            bool validDestination = true;

            if (SelectedValueIs(JobActivityResultType.TransportToDestination))
            {
                validDestination = await _ensureValidDestinationIsSetHelper.Execute();
            }

            bool isNotRoadSideAssistance = true;
            // No option built in the constructor holds NoNoDamage, so for any choice made from
            // Options the signature check runs.
            if (!SelectedValueIs(JobActivityResultType.NoNoDamage))
            {
                bool exitHasRoadAssistanceSignature = await _signatureValidator.Validate(_activityDetails);
                isNotRoadSideAssistance = exitHasRoadAssistanceSignature;
            }

            return validDestination && isNotRoadSideAssistance;
        }

        private bool SelectedValueIs(JobActivityResultType jobActivityResult)
        {
            // The "G" format gives the enum member's name, which matches how the option values
            // were built.
            return (string)_selectedValue == jobActivityResult.ToString("G");
        }

        public bool IsGoingToDepot()
        {
            return SelectedValueIs(JobActivityResultType.TransportToDepot);
        }
    }
}
