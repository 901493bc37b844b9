/*
 * Describes one night-planning job with assignment fields for driver, towing vehicle and charter,
 * alongside its order, customer, vehicle and status data. Extensions.ToItem copies all of it into
 * a NightPlanningItem.
 */
namespace DriverApp.Services.Api.Dto
{
    using System;

    /// <summary>
    /// Marks the type for runtime serialization. Its members are strings, a Uri, an int? and two
    /// DateTimeOffset values.
    /// </summary>
    [Serializable]
    public class NightPlanningAssignedJob
    {
        public Uri WebAppUrl { get; set; }

        public string OrderId { get; set; }

        public string ImOrderId { get; set; }

        public string OrderType { get; set; }

        public DateTimeOffset TimestampCreated { get; set; }

        /// <summary>
        /// If never set, it stays default(DateTimeOffset), because the type has no null to mark it
        /// missing.
        /// </summary>
        public DateTimeOffset TimestampAssignedAt { get;  set; }

        public string LocationDescription { get; set; }

        public string JobId { get; set; }

        public string CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string OrderNote { get; set; }

        public string LicensePlate { get; set; }

        public string CauseType { get; set; }

        public string VehicleMake { get; set; }

        public string VehicleModel { get; set; }

        public int? YearOfManufacture { get; set; }

        public string DriverName { get; set; }

        public string DriverPhone { get; set; }

        public string AssignedDriverId { get; set; }

        public string AssignedDriverName { get; set; }

        public string AssignedTowingVehicleId { get; set; }

        public string AssignedTowingVehicleLicensePlate { get; set; }

        public string AssignedTowingVehicleFleetnumber { get;  set; }

        public string AssignedTowingVehicleType { get; set; }

        public string OrderStatus { get; set; }

        public string AssignedCharterId { get; set; }

        public string AssignedCharterName { get; set; }
    }
}
