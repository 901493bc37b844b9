/*
 * Navigation argument pairing the vehicle details to edit with the identifier of the activity they
 * belong to.
 */
using DriverApp.Domain;

namespace DriverApp.Models.Parameters
{
    public class VehicleEditParameter
    {
        public ActivityIdParameter Parameter { get; set; }

        public VehicleDetails VehicleDetails { get; set; }
    }
}
