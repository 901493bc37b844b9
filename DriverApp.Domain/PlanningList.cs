/*
 * Groups a set of standby shifts and a set of towing orders; both start null.
 */
using System.Collections.Generic;

namespace DriverApp.Domain
{
    public class PlanningList
    {
        public IEnumerable<DriverStandbyShift> StandbyShifts { get; set; }
        public IEnumerable<TowingOrder> TowingOrders { get; set; }
    }
}
