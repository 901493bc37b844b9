/*
 * Looks up a postal code through the Google geocoding client, asking for Dutch-language results,
 * and returns the first match wrapped in a Maybe.
 */
using System.Linq;
using System.Threading.Tasks;
using DriverApp.Services.Google;

namespace DriverApp.Services
{
    public class GooglePlaceService : IGooglePlaceService
    {
        private const string ApiKey = "YOUR_GOOGLE_API_KEY";
        private const string Language = "nl";

        private readonly IGoogleApiClient _client;

        public GooglePlaceService(IGoogleApiClient client)
        {
            _client = client;
        }

        public async Task<IMaybe<GeocodeResult>> FindByPostalCode(string postalCode)
        {
            var response = await _client.GeoCodeByComponents(new[] { "postal_code:" + postalCode }, ApiKey, Language).ConfigureAwait(false);
            // A null response, a null result list or an empty one all give an empty Maybe.
            return Maybe.From(response?.Results?.FirstOrDefault());
        }
    }
}
