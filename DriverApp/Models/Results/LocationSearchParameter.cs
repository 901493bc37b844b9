/*
 * Search input made of a country code, a name to look for and a session token string.
 */
namespace DriverApp.Models.Results
{
    public class LocationSearchParameter
    {
        public string CountryCode { get; set; }

        public string Name { get; set; }

        public string SessionToken { get; set; }
    }
}
