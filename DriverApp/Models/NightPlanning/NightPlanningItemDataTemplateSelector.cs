/*
 * Chooses a night-planning list template from two flags on NightPlanningListItemViewModel. The
 * separator flag is checked first, then the Im order flag, and anything else gets the order
 * template.
 */
using DriverApp.ViewModels.NightPlanning;

using Xamarin.Forms;

namespace DriverApp.Models.NightPlanning
{
    public class NightPlanningItemDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate NightPlanningOrderTemplate { get; set; }

        public DataTemplate NightPlanningImOrderTemplate { get; set; }

        public DataTemplate SeperatorImOrderTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = item as NightPlanningListItemViewModel;

            // An item that is null or of another type passes neither check and gets
            // NightPlanningOrderTemplate. An item marked both as separator and as Im order gets
            // the separator template.
            if (model?.IsSeperator == true)
            {
                return SeperatorImOrderTemplate;
            }
            if (model?.IsImOrder == true)
            {
                return NightPlanningImOrderTemplate;
            }

            return NightPlanningOrderTemplate;
        }
    }
}
