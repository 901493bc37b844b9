/*
 * Declares Refit calls to Google's place-details and geocoding endpoints; Refit turns each
 * parameter into a query-string value, with AliasAs renaming it and language sent under its own
 * name.
 */
using System.Threading.Tasks;
using Refit;

namespace DriverApp.Services.Google
{
    public interface IGoogleApiClient
    {
        [Get("/maps/api/place/details/json")]
        Task<GetPlaceDetailsResponse> FetchPlaceDetails([AliasAs("placeid")] string placeId, [AliasAs("key")] string apiKey, string language);

        [Get("/maps/api/geocode/json")]
        Task<GeocodeResponse> GeoCodeByComponents([Query(CollectionFormat.Pipes)] string[] components, [AliasAs("key")] string apiKey, string language);

        /// <summary>
        /// Csv joins the pair as latlng=52.1,4.3.
        /// </summary>
        [Get("/maps/api/geocode/json")]
        Task<GeocodeResponse> ReverseGeocode([AliasAs("latlng"), Query(CollectionFormat.Csv)] double[] coordinate, [AliasAs("key")] string apiKey, string language);
    }
}
