/*
 * Pairs an additional-damage option value with the title shown for it, so a picker can display
 * text and hand back the enum value.
 */
using DriverApp.Domain;

namespace DriverApp.Models.DamageScreen
{
    public class AdditionalDamageOptionItem
    {
        public AdditionalDamageOptionTypes Option { get; }

        public string Title { get; }

        public AdditionalDamageOptionItem(AdditionalDamageOptionTypes option, string value)
        {
            Option = option;
            Title = value;
        }
    }
}
