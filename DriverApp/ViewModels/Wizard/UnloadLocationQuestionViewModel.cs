/*
 * Wizard page that asks where the load goes after transport. The choices are an interim location,
 * or also the destination when the order has no transport after the first service. The interim
 * location comes first and is preselected. The answers record the choice under UNLOAD_LOCATION
 * plus a fixed TransportCompleted activity result. IsValid checks the destination for the
 * destination choice and always checks the exit signature.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DriverApp.Domain;
using DriverApp.Models;
using DriverApp.Models.Wizard;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Implementations.Wizard.Helpers;
using DriverApp.Services.Interfaces;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;
using DriverApp.Resources.Localization;
using OptionValue = DriverApp.Models.Wizard.OptionValue;

namespace DriverApp.ViewModels.Wizard
{
    public class UnloadLocationQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        private const string QUESTION_ID = "UNLOAD_LOCATION";

        private readonly EnsureValidDestinationIsSetHelper _ensureValidDestinationIsSetHelper;
        private readonly ISignatureValidator _signatureValidator;
        private readonly ActivityDetails _activityDetails;
        private object _selectedValue;

        public object SelectedValue
        {
            get => _selectedValue;
            set => this.RaiseAndSetIfChanged(ref _selectedValue, value);
        }

        public ObservableCollection<OptionValue> Options { get; }

        public UnloadLocationQuestionViewModel(EnsureValidDestinationIsSetHelper ensureValidDestinationIsSetHelper, ISignatureValidator signatureValidator, ActivityDetails activityDetails, TransportAfterFirstServiceModel transportAfterFirstService)
        {
            _ensureValidDestinationIsSetHelper = ensureValidDestinationIsSetHelper;
            _signatureValidator = signatureValidator;
            _activityDetails = activityDetails;

            List<OptionValue> options = new List<OptionValue>();
            options.Add(new OptionValue
            {
                Label = AppResource.questions_transport_to_interim_location,
                Value = UnloadLocationType.TransportToInterimLocation
            });
            if (!transportAfterFirstService.OrderHasTransportAfterFirstService)
            {
                options.Add(new OptionValue
                {
                    Label = AppResource.questions_transport_to_destination,
                    Value = UnloadLocationType.TransportToDestination
                });
            }

            // Preselects the interim location, which is always the first option.
            this.SelectedValue = options[0].Value;

            Options = new ObservableCollection<OptionValue>();
            this.Options.AddRange(options);
        }

        public void TryGetAnswers(IList<Answer> answers)
        {
            // Both answers are added together. The ACTIVITY_RESULT value is TransportCompleted
            // whichever location is chosen. The location answer holds the UnloadLocationType name,
            // for example "TransportToDestination".
            answers.AddRange(new[]
            {
                new Answer
                {
                    QuestionId = QUESTION_ID,
                    Value = _selectedValue.ToString()
                },
                new Answer
                {
                    QuestionId = "ACTIVITY_RESULT",
                    Value = JobActivityResultType.TransportCompleted.ToString("G")
                }
            });
        }

        public async Task<bool> IsValid()
        {
            bool validDestination = true;

            // The cast relies on SelectedValue holding an UnloadLocationType, as every option
            // value built here does.
            if ((UnloadLocationType)_selectedValue == UnloadLocationType.TransportToDestination)
            {
                validDestination = await _ensureValidDestinationIsSetHelper.Execute();
            }

            // The signature check is awaited after the destination check and runs even if that one
            // failed. Validation passes only when both succeed.
            bool validExitSignature = await _signatureValidator.Validate(_activityDetails);

            return validDestination && validExitSignature;
        }

        public bool IsGoingToDepot()
        {
            // The interim location counts as going to the depot; the destination choice does not.
            return (UnloadLocationType)_selectedValue == UnloadLocationType.TransportToInterimLocation;
        }
    }
}
