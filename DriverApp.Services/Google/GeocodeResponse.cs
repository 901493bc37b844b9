/*
 * Defines the shapes that System.Text.Json fills from Google's geocoding and place-details JSON
 * replies, with JsonPropertyName mapping the snake_case fields onto C# properties. GeocodeResponse
 * carries a list of results and GetPlaceDetailsResponse a single one; both share GeocodeResult and
 * its AddressComponent entries.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace DriverApp.Services.Google
{
    public class GeocodeResponse
    {
        [JsonPropertyName("results")]
        public List<GeocodeResult> Results { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }
    }

    public class GetPlaceDetailsResponse
    {
        [JsonPropertyName("result")]
        public GeocodeResult Result { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; }
    }

    public class GeocodeResult
    {
        [JsonPropertyName("address_components")]
        public List<AddressComponent> AddressComponents { get; set; }

        [JsonPropertyName("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonPropertyName("place_id")]
        public string PlaceId { get; set; }
    }

    public class AddressComponent
    {
        [JsonPropertyName("long_name")]
        public string LongName { get; set; }

        [JsonPropertyName("short_name")]
        public string ShortName { get; set; }

        /// <summary>
        /// One component can carry several type tags, for example both "locality" and "political".
        /// </summary>
        [JsonPropertyName("types")]
        public List<string> Types { get; set; }
    }
}
