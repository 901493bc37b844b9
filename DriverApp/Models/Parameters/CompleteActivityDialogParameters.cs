/*
 * Input for the complete-activity dialog: the activity identifier and the dialog title.
 */
namespace DriverApp.Models.Parameters
{
    public class CompleteActivityDialogParameters
    {
        public ActivityIdParameter Parameter { get; set; }

        public string Title { get; set; }
    }
}
