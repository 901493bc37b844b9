/*
 * Describes one night-planning order without assignment data, holding customer, vehicle and driver
 * contact details plus validation results. ToItem copies every property into a NightPlanningItem.
 */
namespace DriverApp.Services.Api.Dto
{
using System;
using System.Collections.Generic;

    public class NightPlanningOrder
    {
        public string OrderId { get; set; }

        public string ImOrderId { get; set; }

        public string OrderType { get; set; }

        public DateTimeOffset TimestampCreated { get; set; }

        public string LocationDescription { get; set; }

        public string JobId { get; set; }

        public string CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string OrderNote { get; set; }

        /// <summary>
        /// This may be null, since nothing here initializes it. Each entry's values are set only
        /// through its constructor.
        /// </summary>
        public List<OrderValidationCheckResult> ValidationResults { get; set; }

        public Uri WebAppUrl { get; set; }

        public string LicensePlate { get; set; }

        public string CauseType { get; set; }

        public string VehicleMake { get; set; }

        public string VehicleModel { get; set; }

        public int? YearOfManufacture { get; set; }

        public string DriverName { get; set; }

        public string DriverPhone { get; set; }
    }
}
