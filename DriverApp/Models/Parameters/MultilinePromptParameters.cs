/*
 * Inputs for a multiline prompt: the title, starting text and placeholder, plus the labels for its
 * OK and cancel buttons.
 */
namespace DriverApp.Models.Parameters
{
    public class MultilinePromptParameters
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Placeholder { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }
    }
}
