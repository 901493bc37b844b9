/*
 * Result of the multiline prompt, adding the entered text to the Success flag.
 */
namespace DriverApp.Models.Results
{
    public class MultilinePromptResult : DialogResult
    {
        public string Text { get; set; }
    }
}
