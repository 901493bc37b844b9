/*
 * An immutable pairing of a towing vehicle's license plate and id for selection lists. ToString
 * returns the plate so a list shows it.
 */
namespace DriverApp.Domain
{
    public class TowingVehicleOption
    {
        public string LicensePlate { get; }

        public string TowingVehicleId { get; }

        public TowingVehicleOption(string licensePlate, string towingVehicleId)
        {
            LicensePlate = licensePlate;
            TowingVehicleId = towingVehicleId;
        }
        public override string ToString()
        {
            return LicensePlate;
        }
    }
}
