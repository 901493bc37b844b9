/*
 * Builds license plate inputs for a vehicle count and reports each filled plate as a separate
 * "licenseplates" answer. Plates from linked orders come first and are locked. Editable blank
 * entries then follow, up to the count. For example, two linked orders and SetVehicleCount(4) give
 * entries 1 and 2 locked with their plates, and entries 3 and 4 empty and editable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DriverApp.Models.Wizard;
using DriverApp.Resources.Localization;
using DriverApp.Services.Api.Dto;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.Domain;
using DynamicData;
using ReactiveUI;
using OptionValue = DriverApp.Models.Wizard.OptionValue;

namespace DriverApp.ViewModels.Wizard
{
    public class IMLicensePlatesQuestionViewModel : ReactiveObject, IQuestionPage
    {
        private readonly ActivityDetails _activityDetails;
        public ObservableCollection<OptionValue> Options { get; } = new ObservableCollection<OptionValue>();

        public IMLicensePlatesQuestionViewModel(ActivityDetails activityDetails)
        {
            _activityDetails = activityDetails;
        }
        public void TryGetAnswers(IList<Answer> answers)
        {
            // Null options and blank values are skipped, so extra entries left empty produce no
            // answer.
            foreach (var option in Options)
            {
                var licensePlate = option?.Value?.ToString();
                if (!string.IsNullOrWhiteSpace(licensePlate))
                {
                    answers.Add(new Answer
                    {
                        QuestionId = "licenseplates",
                        Value = licensePlate
                    });
                }
            }
        }

        public void SetVehicleCount(int numberOfVehicles)
        {
            Options.Clear();

            // When LinkedOrders is null, count is 0 and the range below is empty, so its ElementAt
            // lambda never runs.
            var count = _activityDetails.LinkedOrders?.Count() ?? 0;

            var existingLinkedPlates = Enumerable.Range(1, count).Select(x => new OptionValue
            {
                IsEnabled = false,
                Label = $"{AppResource.questions_licenseplate_0} {x}",
                Value = _activityDetails.LinkedOrders.ElementAt(x - 1).Licenseplate
            });
            Options.AddRange(existingLinkedPlates);

            // numberOfVehicles must be at least count; a negative length makes Enumerable.Range
            // throw ArgumentOutOfRangeException.
            var extraPlates = Enumerable.Range(count + 1, numberOfVehicles - count).Select(x => new OptionValue
            {
                IsEnabled = true,
                Label = $"{AppResource.questions_licenseplate_0} {x}",
                Value = ""
            });
            Options.AddRange(extraPlates);
        }
    }
}
