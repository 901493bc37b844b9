/*
 * Maps a job activity type to the URI of its small embedded SVG icon, using the icon name chosen
 * by ToIconName.
 */
using DriverApp.Domain;

namespace DriverApp.Extensions
{
    public static class JobActivityTypeExtensions
    {
        public static string ToSmallIconResource(this JobActivityType activityType)
        {
            return $"resource://DriverApp.Resources.Icons.ic_activitytype_{activityType.ToIconName()}.svg";
        }

        /// <summary>
        /// Related types share one icon: both load types give "load", both unload types give
        /// "unload", and the three Im types give "im". Any other value, including a number not
        /// defined in the enum, gives "none".
        /// </summary>
        private static string ToIconName(this JobActivityType activityType)
        {
            switch (activityType)
            {
                case JobActivityType.Load:
                case JobActivityType.LoadMultiple:
                    return "load";
                case JobActivityType.Unload:
                case JobActivityType.UnloadDestination:
                    return "unload";
                case JobActivityType.BreakDownActivity:
                    return "breakdownassistance";
                case JobActivityType.SalvageActivity:
                    return "salvage";
                case JobActivityType.Im:
                case JobActivityType.ImOrder:
                case JobActivityType.ImActivity:
                    return "im";
                default:
                    return "none";
            }
        }
    }
}
