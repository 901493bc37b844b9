/*
 * Immutable label and value pair used as a selectable option; ToString returns the label so lists
 * display it.
 */
namespace DriverApp.Domain
{
    public struct OptionValue
    {
        public string Label { get; }
        public object Value { get; }

        public OptionValue(string label, object value)
        {
            Label = label;
            Value = value;
        }

        /// <summary>
        /// Lets a tuple such as ("Yes", true) be used wherever an OptionValue is expected.
        /// </summary>
        public static implicit operator OptionValue((string label, object value) tuple)
        {
            return new OptionValue(tuple.Item1, tuple.Item2);
        }

        public override string ToString() => this.Label;
    }
}
