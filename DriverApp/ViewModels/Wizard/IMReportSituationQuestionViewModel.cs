/*
 * Wizard page that asks for the cause of the situation and how many vehicles are involved. The
 * cause list starts with a make-a-choice entry holding CauseType.NotSet, and that entry is
 * preselected. As a result IsValid shows a toast and fails until the driver picks a real cause.
 * Only the cause becomes an answer; the vehicle count is read separately through
 * GetSelectedVehicleCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DriverApp.Domain;
using DriverApp.Models.Wizard;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;
using OptionValue = DriverApp.Models.Wizard.OptionValue;

namespace DriverApp.ViewModels.Wizard
{
    public class IMReportSituationQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        private readonly IUserDialogs _dialog;
        private const string QUESTION_ID_CAUSE_TYPE = "IM_CAUSE_TYPE";

        private OptionValue _selectedCauseType;
        private OptionValue _selectedNumberOfCars;

        /// <summary>
        /// These are the picker sources. The constructor preselects the first entry of each.
        /// </summary>
        public ObservableCollection<OptionValue> CauseTypeQuestions { get; }

        public ObservableCollection<OptionValue> NumberOfCarsQuestions { get; }

        public OptionValue SelectedCauseType
        {
            get => _selectedCauseType;
            set => this.RaiseAndSetIfChanged(ref _selectedCauseType, value);
        }

        public OptionValue SelectedNumberOfCars
        {
            get => _selectedNumberOfCars;
            set => this.RaiseAndSetIfChanged(ref _selectedNumberOfCars, value);
        }

        public IMReportSituationQuestionViewModel(IUserDialogs dialog, ActivityDetails activityDetails)
        {
            _dialog = dialog;

            // Populate cause types
            CauseTypeQuestions = new ObservableCollection<OptionValue>
            {
                new OptionValue
                {
                    Label = AppResource.questions_cause_type_make_a_choice,
                    Value = CauseType.NotSet
                },
                new OptionValue
                {
                    Label = AppResource.questions_cause_type_breakdown,
                    Value = CauseType.Breakdown
                },
                new OptionValue
                {
                    Label = AppResource.questions_cause_type_accident,
                    Value = CauseType.Accident
                },
                new OptionValue
                {
                    Label = AppResource.questions_cause_type_unattendedvehicle,
                    Value = CauseType.UnattendedVehicle
                },
            };

            SelectedCauseType = CauseTypeQuestions.First();

            // Populate number of cars
            IEnumerable<int> availableNumberOfVehiclesRange = Enumerable.Range(Math.Max(activityDetails.LinkedOrders?.Count() ?? 1, 1), 10 /* arbitrary maximum */);
            // The range above starts at the number of linked orders, with a floor of 1, and runs
            // for 10 values. For example, 3 linked orders give 3 to 12, while null or empty
            // LinkedOrders give 1 to 10.
            IEnumerable<OptionValue> availableNumberOfVehicles = availableNumberOfVehiclesRange.Select(x => new OptionValue
            {
                Label = x.ToString(),
                Value = x
            });

            NumberOfCarsQuestions = new ObservableCollection<OptionValue>();
            this.NumberOfCarsQuestions.AddRange(availableNumberOfVehicles);

            // Preselects the lowest count, which equals the linked order count when there are
            // linked orders.
            SelectedNumberOfCars = this.NumberOfCarsQuestions.First();
        }

        public void TryGetAnswers(IList<Answer> answers)
        {
            // The answer value is the enum member's name, for example "Accident" for
            // CauseType.Accident.
            answers.Add(new Answer
            {
                QuestionId = QUESTION_ID_CAUSE_TYPE,
                Value = _selectedCauseType.Value.ToString()
            });
        }

        public int GetSelectedVehicleCount()
        {
            // Value holds a boxed int from the range built in the constructor, so this unboxing
            // matches. The count is not added to the answers.
            return (int)_selectedNumberOfCars.Value;
        }

        public Task<bool> IsValid()
        {
            if ((CauseType)this.SelectedCauseType.Value == CauseType.NotSet)
            {
                _dialog.Toast(AppResource.questions_no_causetype);
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }
    }
}
