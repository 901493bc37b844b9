/*
 * Holds the HttpClient and Newtonsoft settings that ApiClientBase uses for every request; the
 * HttpClient is fixed at construction, while JsonSettings can be replaced.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DriverApp.Services.Api
{
	public class ApiClientOptions
	{
		public JsonSerializerSettings JsonSettings { get; set; } = DefaultJsonSerializerSettings();

		public HttpClient HttpClient { get; }

		private static JsonSerializerSettings DefaultJsonSerializerSettings()
		{
			// Produces compact JSON with camelCase names, and round-trip handling keeps each
			// DateTime's kind.
			return new JsonSerializerSettings
			{
				Formatting = Formatting.None,
				ContractResolver = new CamelCasePropertyNamesContractResolver(),
				DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
			};
		}

		public ApiClientOptions(
			HttpClient httpClient)
		{
			HttpClient = httpClient;
		}
	}
}
