/*
 * One choice in a wizard: a label, an untyped value and an enabled flag that starts as true.
 */
namespace DriverApp.Models.Wizard
{
    public class OptionValue
    {
        public string Label { get; set; }

        public object Value { get; set; }

        public bool IsEnabled { get; set; } = true;
    }
}
