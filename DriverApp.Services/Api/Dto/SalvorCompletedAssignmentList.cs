/*
 * Response shape of IDriverClient.GetCompletedAssignments: a wrapper of completed jobs, each with
 * timestamps, an empty-ride flag, a location and vehicle details.
 */
using System;
using System.Collections.Generic;

namespace DriverApp.Services.Api.Dto
{
    public class SalvorCompletedAssignmentList
    {
        /// <summary>
        /// Starts as an empty list, so a newly constructed instance never has null Items.
        /// </summary>
        public List<SalvorCompletedAssignmentListItem> Items { get; set; } = new List<SalvorCompletedAssignmentListItem>();

    }

    public class SalvorCompletedAssignmentListItem
    {
        public Guid JobId { get; set; }

        public Guid OrderId { get; set; }

        public DriverApp.Domain.JobType JobType { get; set; }

        public DateTimeOffset EnRouteTimestamp { get; set; }

        /// <summary>
        /// Nullable, unlike EnRouteTimestamp, so an item may have no finish time.
        /// </summary>
        public DateTimeOffset? FinishedTimestamp { get; set; }

        public bool IsEmptyRide { get; set; }

        public Location Location { get; set; }

        public SalvorCompletedAssignmentVehicleDetails VehicleDetails { get; set; }

    }

    public class SalvorCompletedAssignmentVehicleDetails
    {
        public string LicensePlate { get; set; }

        public string Make { get; set; }

        public string Model { get; set; }

        public int? YearOfManufacture { get; set; }

        public bool IsForeign { get; set; }
    }

}
