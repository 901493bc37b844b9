/*
 * Simple cause picker built from a plain list of strings, sorted by label, that reports the chosen
 * cause under CAUSE_TYPE.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DriverApp.Models.Wizard;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;

namespace DriverApp.ViewModels.Wizard
{
    public class CauseQuestionViewModel : ReactiveObject, IQuestionPage, IValidateable
    {
        private const string QUESTION_ID = "CAUSE_TYPE";
        private OptionValue _selectedCause;

        public ObservableCollection<OptionValue> Causes { get; }

        public OptionValue SelectedCause
        {
            get => _selectedCause;
            set => this.RaiseAndSetIfChanged(ref _selectedCause, value);
        }

        public CauseQuestionViewModel(IEnumerable<string> causes, String cause)
        {
            Causes = new ObservableCollection<OptionValue>();
            // Each string serves as both label and value.
            Causes.AddRange(
                causes
                    .Select(x => new OptionValue { Label = x, Value = x })
                    .OrderBy(x => x.Label)
                );

            // If the given cause is not in the list, SelectedCause stays null and IsValid fails
            // until the user picks one.
            if (!string.IsNullOrWhiteSpace(cause))
            {
                SelectedCause = Causes.FirstOrDefault(x => x.Value.ToString() == cause);
            }
        }

        public void TryGetAnswers(IList<Answer> answers)
        {
            // Requires a selected cause, which IsValid guarantees; a null selection would throw
            // here.
            answers.Add(new Answer { QuestionId = QUESTION_ID, Value = _selectedCause.Value.ToString() });
        }

        public Task<bool> IsValid()
        {
            return Task.FromResult(_selectedCause != null);
        }
    }
}
