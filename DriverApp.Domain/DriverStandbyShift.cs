/*
 * Describes one standby shift with its assigned towing vehicle, location text, note, and start and
 * end times kept as DateTimeOffset so the offset is preserved.
 */
using System;

namespace DriverApp.Domain
{
    public class DriverStandbyShift
    {
        public TowingVehicle AssignedTowingVehicle { get; set; }
        public DateTimeOffset EndTime { get; set; }
        public string LocationDescription { get; set; }
        public string OrderNote { get; set; }
        public Guid StandbyShiftId { get; set; }
        public DateTimeOffset StartTime { get; set; }
    }
}
