/*
 * Holds one location search hit from the API and converts it to the domain LocationSearchResult.
 * The conversion translates the source enum and flattens the coordinates into separate nullable
 * latitude and longitude.
 */
namespace DriverApp.Services.Api.Dto
{
    public class LocationSearchResult
    {
        public LocationSource Source { get; set; }

        public string Reference { get; set; }

        public string Name { get; set; }

        public string FormattedAddress { get; set; }

        public Coordinate Coordinates { get; set; }

        public string[] Types { get; set; }

        public string Id { get; set; }

        public int Score { get; set; }

        public double? Distance { get; set; }
    }

    public static class LocationSearchResultExtensions
    {
        public static Domain.LocationSearchResult AsLocationSearchResult(this LocationSearchResult searchResult)
        {
            // A null input maps to null. Missing Coordinates give null latitude and longitude
            // rather than 0. Types is assigned by reference, so both objects share one array.
            if (searchResult != null)
            {
                return new Domain.LocationSearchResult
                {
                    Id = searchResult.Id,
                    Name = searchResult.Name,
                    FormattedAddress = searchResult.FormattedAddress,
                    Reference = searchResult.Reference,
                    Distance = searchResult.Distance,
                    Latitude = searchResult.Coordinates?.Latitude,
                    Longitude = searchResult.Coordinates?.Longitude,
                    Score = searchResult.Score,
                    Source = AsLocationSource(searchResult.Source),
                    Types = searchResult.Types
                };
            }

            return null;
        }

        /// <summary>
        /// Maps Google, RelationAddress and Road by name and everything else to Unknown. It is
        /// called above by its simple name, which binds to this class; LocationSourceExtensions
        /// declares a method with the same name, signature and mapping.
        /// </summary>
        public static Domain.LocationSource AsLocationSource(this LocationSource locationType)
        {
            switch (locationType)
            {
                case LocationSource.Google:
                    return Domain.LocationSource.Google;
                case LocationSource.RelationAddress:
                    return Domain.LocationSource.RelationAddress;
                case LocationSource.Road:
                    return Domain.LocationSource.Road;
                default:
                    return Domain.LocationSource.Unknown;
            }
        }
    }
}
