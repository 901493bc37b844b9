/*
 * Chooses a planning-list template from the item's runtime type. Activity cards get the regular
 * activity template and standby-shift headers get the standby template.
 */
using Xamarin.Forms;

namespace DriverApp.Models.PlanningPage
{
    public class ActivityDataTemplateSelectorHeader : DataTemplateSelector
    {
        public DataTemplate RegularActivityDateTemplateHeader { get; set; }

        public DataTemplate StandbyShiftDataTemplateHeader { get; set; }

        public DataTemplate TowingVehicleDataTemplateHeader { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The discard arm catches everything else, including towing-vehicle headers, other
            // CardItems and null, so any unmatched item gets the towing vehicle template.
            return item switch
            {
                PlanningActivityCardListItem planningActivityCardListItem => RegularActivityDateTemplateHeader,
                PlanningStandbyShiftCardListHeader planningStandbyShiftCardListHeader => StandbyShiftDataTemplateHeader,
                _ => TowingVehicleDataTemplateHeader
            };
        }
    }
}
