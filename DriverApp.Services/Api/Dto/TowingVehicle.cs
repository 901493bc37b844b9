/*
 * DTOs for towing vehicles: a plate-and-number pair, a list wrapper, and the list items that
 * INightPlanningClient.GetTowingVehicles returns, with owner and vehicle type enums.
 */
using System.Collections.Generic;

namespace DriverApp.Services.Api.Dto
{
    public class TowingVehicle
    {
        public string LicensePlate { get; set; }

        public string VehicleNumber { get; set; }
    }

    public class TowingVehicleList
    {
        /// <summary>
        /// Initialized empty, so a new wrapper never exposes null Items.
        /// </summary>
        public List<TowingVehicleListItem> Items { get; set; } = new List<TowingVehicleListItem>();
    }

    public class TowingVehicleListItem
    {
        public string Id { get; set; }
        public string LicensePlate { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string FleetNumber { get; set; }
        public OwnerType OwnerType { get; set; }
        public string Owner { get; set; }
        public TowingVehicleType VehicleType { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Has no converter attribute, so Json.NET by default writes these values as numbers.
    /// </summary>
    public enum OwnerType
    {
        Lease = 0,
        Rental = 1,
        Private = 2
    }

    /// <summary>
    /// Every member has an explicit number, so reordering the names leaves the wire values 0 to 9
    /// unchanged.
    /// </summary>
    public enum TowingVehicleType
    {
        TowingVehicle = 0,
        TowingVehicleCrane = 1,
        TowingVehicleHeavy = 2,
        HighwayImpactCushion = 3,
        CoordinationVehicle = 4,
        WheelLiftVehicle = 5,
        WheelLiftVehicleHeavy = 6,
        EnvironmentCleaningVehicle = 7,
        ServiceVehicle = 8,
        TransportationVehicle = 9
    }
}
