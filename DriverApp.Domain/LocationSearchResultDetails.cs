/*
 * Holds a structured address, a place id, an email and nullable coordinates for one location.
 */
namespace DriverApp.Domain
{
    public class LocationSearchResultDetails
    {
        public Address Address { get; set; }
        public string GooglePlaceId { get; set; }
        public string EmailAddress { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
