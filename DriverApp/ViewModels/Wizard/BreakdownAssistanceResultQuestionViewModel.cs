/*
 * Offers the possible results of a breakdown assistance activity as a list of options, each
 * storing a JobActivityResultType name as its value. Which options appear depends on whether this
 * is an IM breakdown and whether the order has transport after the first service. The wizard reads
 * the chosen value through TryGetAnswers. IsValid checks the destination and signature according
 * to that choice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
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
    public class BreakdownAssistanceResultQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        private readonly ActivityDetails _activityDetails;
        private readonly EnsureValidDestinationIsSetHelper _ensureDestinationIsSetHelper;
        private readonly ISignatureValidator _signatureValidator;
        private object _selectedValue;
        /// <summary>
        /// Used only in IsMovedToSafeLocation, where it tells the IM "moved" option apart from the
        /// ordinary "successful" one, since both store WithinSecurityPerimeter.
        /// </summary>
        private readonly bool _isImBreakdown;

        public ObservableCollection<OptionValue> Options { get; }

        public object SelectedValue
        {
            get => _selectedValue;
            set => this.RaiseAndSetIfChanged(ref _selectedValue, value);
        }
        
        public BreakdownAssistanceResultQuestionViewModel(EnsureValidDestinationIsSetHelper ensureDestinationIsSetHelper, ISignatureValidator signatureValidator, bool isImBreakdown, ActivityDetails activityDetails, TransportAfterFirstServiceModel transportAfterFirstService)
        {
            _activityDetails = activityDetails;
            _ensureDestinationIsSetHelper = ensureDestinationIsSetHelper;
            _signatureValidator = signatureValidator;
            _isImBreakdown = isImBreakdown;

            var values = new List<OptionValue>();    
            // The IM breakdown gets a single "moved" option. Otherwise, depot and second salvor
            // are always present. Example: with transport after the first service, only depot and
            // second salvor remain. Without it, there are five options: successful, depot, final
            // destination, without repair attempt, second salvor.
            if (isImBreakdown)
            {
                values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_moved, Value = JobActivityResultType.WithinSecurityPerimeter.ToString("G") });
            }
            else
            {
                if (!transportAfterFirstService.OrderHasTransportAfterFirstService)
                {
                    values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_successful, Value = JobActivityResultType.WithinSecurityPerimeter.ToString("G") });
                }
                
                values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_depot, Value = JobActivityResultType.ToSafeLocation.ToString("G") });

                if (!transportAfterFirstService.OrderHasTransportAfterFirstService)
                {
                    values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_finaldestination, Value = JobActivityResultType.ToFinalDestination.ToString("G") });
                    values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_without_repair_attempt, Value = JobActivityResultType.WithoutRepairAttempt.ToString("G") });
                }

                values.Add(new OptionValue { Label = AppResource.questions_breakdownassistance_second_salvor, Value = JobActivityResultType.NeedsSecondDriver.ToString("G") });
            }

            Options = new ObservableCollection<OptionValue>();
            Options.AddRange(values);
            // Every branch adds at least one option, so index 0 exists and the first option is
            // preselected.
            SelectedValue = Options[0].Value;
        }

        /// <summary>
        /// Adds exactly one answer. The cast assumes SelectedValue holds one of the option strings.
        /// </summary>
        public void TryGetAnswers(IList<Answer> answers)
        {
            answers.Add(new Answer
            {
                QuestionId = "ACTIVITY_RESULT",
                Value = (string)_selectedValue
            });
        }
        
        /// <summary>
        /// Runs the checks one after the other. The destination check applies only to final
        /// destination or without repair attempt. The signature check is skipped only for needs
        /// second driver. Example: depot with a failed signature check gives false.
        /// </summary>
        public async Task<bool> IsValid()
        {
            var validDestination = true;
            if (SelectedValueIs(JobActivityResultType.ToFinalDestination) ||
                SelectedValueIs(JobActivityResultType.WithoutRepairAttempt))
            {
                validDestination = await _ensureDestinationIsSetHelper.Execute();
            }
            
            var validSignature = true;
            if (!SelectedValueIs(JobActivityResultType.NeedsSecondDriver))
            {
                validSignature = await _signatureValidator.Validate(_activityDetails);
            }
            return validDestination && validSignature;
        }
        
        private bool SelectedValueIs(JobActivityResultType jobActivityResult)
        {
            // Compares against the "G" enum name, the same format used for the option values.
            return (string) _selectedValue == jobActivityResult.ToString("G");
        }
        
        public bool IsGoingToDepot()
        {
            return SelectedValueIs(JobActivityResultType.ToSafeLocation);
        }
        
        public bool IsMovedToSafeLocation()
        {
            return SelectedValueIs(JobActivityResultType.WithinSecurityPerimeter) && _isImBreakdown;
        }
        
        /// <summary>
        /// Also true for the IM "moved" option, since it shares the WithinSecurityPerimeter value.
        /// </summary>
        public bool IsSuccessful()
        {
            return SelectedValueIs(JobActivityResultType.WithinSecurityPerimeter);
        }
    }
}
