/*
 * Schedule shape: route locations, each extending Location with its planned activities, standby
 * shifts, and a Driver type with no members.
 */
using System.Collections.Generic;

namespace DriverApp.Services.Api.Dto
{
    public class DriverSchedule
    {
        public List<ScheduleLocation> Route { get; set; }

        public List<DriverStandbyShiftDto> StandbyShifts { get; set; }
    }

    public class ScheduleLocation : Location
    {
        public List<PlannedActivity> Activities { get; set; }
    }

    public class Driver
    {
    }
}
