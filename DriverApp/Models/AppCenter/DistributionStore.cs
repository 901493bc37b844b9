/*
 * One distribution store entry, with each property mapped by Newtonsoft.Json to a snake_case JSON
 * field such as publishing_status.
 */
using Newtonsoft.Json;

namespace DriverApp.Models.AppCenter
{
    public class DistributionStore
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("publishing_status")]
        public string PublishingStatus { get; set; }
    }
}
