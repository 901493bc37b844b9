/*
 * Groups the activities of one tow with the assigned towing vehicle, a priority flag and the
 * vehicle's location.
 */
using System.Collections.Generic;

namespace DriverApp.Domain
{
    public class TowingOrder
    {
        public IEnumerable<DriverActivity> Activities { get; set; }
        public TowingVehicle AssignedTowingVehicle { get; set; }
        public bool IsPriority { get; set; }
        public VehicleLocation Location { get; set; }
    }
}
