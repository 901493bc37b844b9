/*
 * Describes one planned activity with its job, order, vehicle, towing vehicle, incident details
 * and a priority flag. Most identifiers and enums are nullable, so any of them may be absent,
 * while IsPriority defaults to false.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    using Domain;

    public class PlannedActivity
    {
        public Guid? ActivityId { get; set; }

        public ActivityStatus? ActivityStatus { get; set; }

        public JobActivityType? ActivityType { get; set; }

        public TowingVehicle AssignedTowingVehicle { get; set; }

        public string Description { get; set; }

        public ImDetails ImDetails { get; set; }

        public bool IsPriority { get; set; }

        public Guid? JobId { get; set; }

        public JobType? JobType { get; set; }

        public Guid? OrderId { get; set; }

        public OrderType? OrderType { get; set; }

        public VehicleDetails Vehicle { get; set; }
    }
}
