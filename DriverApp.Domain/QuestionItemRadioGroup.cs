/*
 * A question with a fixed option list and one chosen OptionValue; neither property raises change
 * notifications.
 */
using System.Collections.Generic;
using ReactiveUI;

namespace DriverApp.Domain
{
    public class QuestionItemRadioGroup : QuestionItem
    {
        public IReadOnlyList<OptionValue> Options { get; set; }
        public OptionValue Value { get; set; }
    }
}
