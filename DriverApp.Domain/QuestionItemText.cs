/*
 * A question answered with plain text; setting Value raises a notification only when the string
 * differs.
 */
using ReactiveUI;

namespace DriverApp.Domain
{
    public class QuestionItemText : QuestionItem
    {
        private string _value;

        public string Value
        {
            get { return _value; }
            set { this.RaiseAndSetIfChanged(ref _value, value); }
        }
    }
}
