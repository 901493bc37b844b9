/*
 * Title, starting text and placeholder for the multiline text dialog.
 */
namespace DriverApp.Models.Parameters
{
    public class MultilineDialogParameters
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Placeholder { get; set; }
    }
}
