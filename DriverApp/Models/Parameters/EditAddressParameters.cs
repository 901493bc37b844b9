/*
 * Input for editing a location: the vehicle location, an email address and the role the location
 * plays.
 */
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.Parameters
{
    public class EditAddressParameters
    {
        public VehicleLocation Location { get; set; }

        public string EmailAddress { get; set; }

        public LocationRole LocationRole { get; set; }
    }
}
