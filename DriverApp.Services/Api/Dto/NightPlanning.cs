/*
 * Holds the night-mode flag plus the orders; Items starts as an empty list, not null.
 */
namespace DriverApp.Services.Api.Dto
{
    using System.Collections.Generic;

    public class NightPlanning
    {
        public bool NightModeEnabled { get; set; }

        public List<NightPlanningOrder> Items { get; set; } = new List<NightPlanningOrder>();
    }
}
