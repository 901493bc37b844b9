/*
 * Converts a driver schedule from the API into domain objects for a planning list. Route locations
 * become towing orders, standby shifts become domain standby shifts, and ToPlanningList combines
 * both. Deferred LINQ means each conversion runs only when, and every time, a caller enumerates
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using DriverApp.Domain;

namespace DriverApp.Services.Api.Dto
{
    public static class DriverScheduleExtensions
    {
        /// <summary>
        /// Yields one order per route location, or null when Route is null. Vehicle and priority
        /// come from the first activity even if it lacks an ActivityId, but only activities with an
        /// ActivityId are kept; a location without activities gets null vehicle fields and
        /// IsPriority false.
        /// </summary>
        public static IEnumerable<TowingOrder> ToTowingOrders(this DriverSchedule schedule) =>
            schedule.Route?.Select(location => new TowingOrder {
                // HACK: We take the vehicle number and license plate from the first planned activity
                AssignedTowingVehicle = new DriverApp.Domain.TowingVehicle {
                    VehicleNumber = location?.Activities?.FirstOrDefault()?.AssignedTowingVehicle?.VehicleNumber,
                    LicensePlate = location?.Activities?.FirstOrDefault()?.AssignedTowingVehicle?.LicensePlate,
                    IsForeign = false
                },

                Location = location?.AsVehicleLocation(),
                Activities = location?.Activities?.Where(activity => activity.ActivityId.HasValue).Select(activity => activity.AsDriverActivity()).ToList(),

                IsPriority = location?.Activities?.FirstOrDefault()?.IsPriority ?? false
            });

        /// <summary>
        /// Expects StandbyShifts and each shift's AssignedTowingVehicle to be set, since neither is
        /// null-checked here.
        /// </summary>
        public static IEnumerable<DriverStandbyShift> ToStandbyShifts(this DriverSchedule schedule) =>
            schedule.StandbyShifts.Select(standbyShift => new DriverStandbyShift {
                StandbyShiftId = standbyShift.StandbyShiftId,
                StartTime = standbyShift.StartTime,
                EndTime = standbyShift.EndTime,
                LocationDescription = standbyShift.LocationDescription,

                AssignedTowingVehicle = new DriverApp.Domain.TowingVehicle {
                    VehicleNumber = standbyShift.AssignedTowingVehicle.VehicleNumber,
                    LicensePlate = standbyShift.AssignedTowingVehicle.LicensePlate,
                    IsForeign = false
                },

                OrderNote = standbyShift.OrderNote
            });

        public static PlanningList ToPlanningList(this DriverSchedule schedule)
        {
            var result = new PlanningList {
                TowingOrders = schedule.ToTowingOrders(),
                StandbyShifts = schedule.ToStandbyShifts()
            };

            return result;
        }
    }
}
