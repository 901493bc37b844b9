/*
 * Holds one location search hit with its source, names, address text, place types, score and id.
 * Latitude, Longitude and Distance are nullable, so a hit can carry none of them.
 */
namespace DriverApp.Domain
{
    public class LocationSearchResult
    {
        public LocationSource Source { get; set; }
        public string Reference { get; set; }
        public string Name { get; set; }
        public string FormattedAddress { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string[] Types { get; set; }
        public string Id { get; set; }
        public int Score { get; set; }
        public double? Distance { get; set; }
    }
}
