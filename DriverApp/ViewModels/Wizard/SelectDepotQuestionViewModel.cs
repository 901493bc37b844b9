/*
 * Wizard page that lists depots by name, with their Guid ids as values. It preselects the driver's
 * own depot when the list holds it. An answer is written only when a depot is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DriverApp.Models.Wizard;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DynamicData;
using ReactiveUI;

namespace DriverApp.ViewModels.Wizard
{
    public class SelectDepotQuestionViewModel : ReactiveObject, IQuestionPage
    {
        private const string QUESTION_ID_SELECTED_DEPOT = "SELECTED_DEPOT";

        private OptionValue _selectedDepot;

        public ObservableCollection<OptionValue> DepotsQuestions { get; }

        public OptionValue SelectedDepot
        {
            get => _selectedDepot;
            set => this.RaiseAndSetIfChanged(ref _selectedDepot, value);
        }

        public SelectDepotQuestionViewModel(DepotList depots)
        {
            DepotsQuestions = new ObservableCollection<OptionValue>();

            DepotsQuestions.AddRange(depots.Depots.Select(x => new OptionValue
            {
                Label = x.Name,
                Value = x.Id
            }));

            AutoSelectDriverDepot(depots);
        }

        public void TryGetAnswers(IList<Answer> answers)
        {
            if (_selectedDepot?.Value == null)
            {
                return;
            }

            // Values are cast to Guid, so each depot Id is expected to be a Guid. The answer holds
            // the Guid's default hyphenated string form.
            Guid depotIdValue = (Guid) _selectedDepot.Value;

            answers.Add(new Answer
            {
                QuestionId = QUESTION_ID_SELECTED_DEPOT,
                Value = depotIdValue.ToString()
            });
        }

        private void AutoSelectDriverDepot(DepotList depots)
        {
            if (depots.DriverDepotId.HasValue)
            {
                // When DriverDepotId is not among the listed depots, FirstOrDefault gives null and
                // no depot is preselected. Without a DriverDepotId the selection also stays null.
                SelectedDepot = DepotsQuestions.FirstOrDefault(x => (Guid)x.Value == depots.DriverDepotId);
            }
        }
    }
}
