/*
 * Dialog result carrying the text entered in the multiline dialog.
 */
namespace DriverApp.Models.Results
{
    public class MultilineDialogResult : DialogResult
    {
        public string Text { get; set; }
    }
}
