/*
 * A question answered with free text, offered with a set of suggestion strings. Both properties
 * notify on change, but editing the array in place does not.
 */
using ReactiveUI;

namespace DriverApp.Domain
{
    public class QuestionItemAutoComplete : QuestionItem
    {
        private string[] _autoCompleteValues;
        private string _value;

        public string[] AutoCompleteValues
        {
            get => _autoCompleteValues;
            set => this.RaiseAndSetIfChanged(ref _autoCompleteValues, value);
        }

        public string Value
        {
            get => _value;
            set => this.RaiseAndSetIfChanged(ref _value, value);
        }
    }
}
