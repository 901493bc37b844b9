/*
 * Identifies a towing vehicle by license plate, vehicle number and a foreign-plate flag.
 */
namespace DriverApp.Domain
{
    public class TowingVehicle
    {
        public bool IsForeign { get; set; }
        public string LicensePlate { get; set; }
        public string VehicleNumber { get; set; }
    }
}
