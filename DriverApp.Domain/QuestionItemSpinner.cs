/*
 * A drop-down question with options, a chosen value and an enabled flag; only IsEnabled and Value
 * notify on change.
 */
using System.Collections.Generic;
using ReactiveUI;

namespace DriverApp.Domain
{
    public class QuestionItemSpinner : QuestionItem
    {
        /// <summary>
        /// The spinner is enabled by default.
        /// </summary>
        private bool _isEnabled = true;
        private OptionValue _value;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { this.RaiseAndSetIfChanged(ref _isEnabled, value); }
        }

        public IReadOnlyList<OptionValue> Options { get; set; }

        /// <summary>
        /// A change is detected by comparing the struct's Label and Value field by field.
        /// </summary>
        public OptionValue Value
        {
            get { return _value; }
            set { this.RaiseAndSetIfChanged(ref _value, value); }
        }
    }
}
