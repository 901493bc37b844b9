/*
 * Checks how a driver schedule is mapped to a planning list. Each route stop becomes one towing
 * order that carries the stop's identified activities, and standby shifts are carried over with
 * their own towing vehicle. The fixture has one stop with two activities, one with an id and one
 * whose ActivityId is null. The assertions therefore show which activities survive the mapping and
 * where the order's towing vehicle comes from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using Xunit;
using Address = DriverApp.Services.Api.Dto.Address;
using Coordinate = DriverApp.Services.Api.Dto.Coordinate;
using TowingVehicle = DriverApp.Services.Api.Dto.TowingVehicle;

namespace DriverApp.Tests
{
    public class ScheduleMappingTests
    {
        [Fact]
        public void RouteStopsBecomeTowingOrdersWithTheFirstActivitysVehicleAndOnlyIdentifiedActivities()
        {
            var activityId = Guid.NewGuid();
            var schedule = new DriverSchedule
            {
                Route = new List<ScheduleLocation>
                {
                    new ScheduleLocation
                    {
                        Type = LocationType.Address,
                        Name = "Garage",
                        Address = new Address { StreetName = "Main", HouseNumber = "1", City = "Utrecht", Country = new Country { Code = "NL" } },
                        Coordinates = new Coordinate { Latitude = 52.1, Longitude = 5.1 },
                        Activities = new List<PlannedActivity>
                        {
                            new PlannedActivity
                            {
                                // This is the only activity with an id; its sibling with a null
                                // ActivityId must be dropped, which the Assert.Single on the
                                // order's activities checks.
                                ActivityId = activityId,
                                ActivityType = JobActivityType.Load,
                                IsPriority = true,
                                AssignedTowingVehicle = new TowingVehicle { LicensePlate = "12-ABC-3", VehicleNumber = "T07" },
                                Vehicle = new VehicleDetails { LicensePlate = "AB-123-C", Properties = new VehicleProperties { IsForeign = false } }
                            },
                            new PlannedActivity { ActivityId = null }
                        }
                    }
                },
                StandbyShifts = new List<DriverStandbyShiftDto>
                {
                    new DriverStandbyShiftDto { StandbyShiftId = Guid.NewGuid(), LocationDescription = "Depot", AssignedTowingVehicle = new TowingVehicle { LicensePlate = "99-XX-1", VehicleNumber = "T09" } }
                }
            };

            var planning = schedule.ToPlanningList();

            var order = Assert.Single(planning.TowingOrders);
            // The order's towing vehicle comes from its first activity and not from the standby
            // shift, whose own vehicle is checked separately at the end.
            Assert.Equal("T07", order.AssignedTowingVehicle.VehicleNumber);
            Assert.True(order.IsPriority);
            Assert.Equal(RoadType.Address, order.Location.RoadType);
            // Traced from the stop: the City value is upper-cased, then comes " - " and the stop
            // Name, then ", " and StreetName followed by HouseNumber.
            Assert.Equal("UTRECHT - Garage, Main 1", order.Location.GetDescription());
            var activity = Assert.Single(order.Activities);
            Assert.Equal(activityId, activity.ActivityId);
            // LicensePlate pairs the vehicle's plate with its Properties.IsForeign flag.
            Assert.Equal(("AB-123-C", false), activity.LicensePlate);
            Assert.Equal("T09", Assert.Single(planning.StandbyShifts).AssignedTowingVehicle.VehicleNumber);
        }
    }
}
