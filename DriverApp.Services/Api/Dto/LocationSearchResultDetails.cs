/*
 * Holds the details of a chosen search result and converts them to the domain form, taking
 * latitude and longitude from the nested coordinates.
 */
namespace DriverApp.Services.Api.Dto
{
    public class LocationSearchResultDetails
    {
        public Address Address { get; set; }

        public string GooglePlaceId { get; set; }

        public string EmailAddress { get; set; }

        public Coordinate Coordinates { get; set; }
    }

    public static class LocationSearchResultDetailsExtensions
    {
        public static Domain.LocationSearchResultDetails AsLocationResultDetails(
            this LocationSearchResultDetails addressDetails)
        {
            // A null input gives null. Missing Coordinates give null latitude and longitude, while
            // Address is passed to AsAddress without a null-conditional.
            if (addressDetails != null)
            {
                return new Domain.LocationSearchResultDetails
                {
                    EmailAddress = addressDetails.EmailAddress,
                    Latitude = addressDetails.Coordinates?.Latitude,
                    Longitude = addressDetails.Coordinates?.Longitude,
                    Address = addressDetails.Address.AsAddress(),
                    GooglePlaceId = addressDetails.GooglePlaceId
                };
            }

            return null;
        }
    }
}
