/*
 * Chooses the template for each completed-assignments list item: a JobCompletedAssignmentCard gets
 * Job, and every other item, null included, gets Date.
 */
using Xamarin.Forms;

namespace DriverApp.Models.CompletedAssignments
{
    public class CompletedAssignmentSelector : DataTemplateSelector
    {
        public DataTemplate Job { get; set; }

        public DataTemplate Date { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is JobCompletedAssignmentCard)
            {
                return Job;
            }
            else
            {
                return Date;
            }
        }
    }
}
