/*
 * Holds a vehicle's chassis number, plate, optional mileage in kilometres, properties and state.
 */
namespace DriverApp.Domain
{
    public class VehicleDetails
    {
        public string ChassisNumber { get; set; }
        public string LicensePlate { get; set; }
        public double? MileageKm { get; set; }
        public VehicleProperties Properties { get; set; }
        public VehicleState State { get; set; }
    }
}
