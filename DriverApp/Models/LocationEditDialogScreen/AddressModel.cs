/*
 * Mutable address as edited in the location dialog: street, house number, postal code, city,
 * country name and code, name, place id and email address. The coordinates are nullable, so an
 * address can exist without a position.
 */
namespace DriverApp.Models.LocationEditDialogScreen
{
    public class AddressModel
    {
        public string City { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string HouseNumber { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string Name { get; set; }

        public string PlaceId { get; set; }

        public string PostalCode { get; set; }

        public string StreetName { get; set; }

        public string EmailAddress { get; set; }
    }
}
