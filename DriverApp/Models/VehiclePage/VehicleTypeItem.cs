/*
 * Immutable pairing of a VehicleType value with the title shown for it in a vehicle picker.
 */
using DriverApp.Domain;

namespace DriverApp.Models.VehiclePage
{
    public class VehicleTypeItem
    {
        public VehicleType VehicleType { get; }

        public string Title { get; }

        public VehicleTypeItem(VehicleType vehicleType, string value)
        {
            VehicleType = vehicleType;
            Title = value;
        }
    }
}
