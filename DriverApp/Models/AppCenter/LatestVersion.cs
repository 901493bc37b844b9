/*
 * Data shape for a JSON description of the latest published build of an app, filled by
 * Newtonsoft.Json through the JsonProperty names. It holds build identity, size, minimum OS
 * requirements, download and install links, release notes and the stores the build went to. The
 * type only carries data and has no logic of its own.
 */
using System;
using Newtonsoft.Json;

namespace DriverApp.Models.AppCenter
{
    public class LatestVersion
    {
        [JsonProperty("app_name")]
        public string AppName { get; set; }

        [JsonProperty("app_display_name")]
        public string AppDisplayName { get; set; }

        [JsonProperty("app_icon_url")]
        public string AppIconUrl { get; set; }

        [JsonProperty("destination_type")]
        public string DestinationType { get; set; }

        [JsonProperty("is_external_build")]
        public bool IsExternalBuild { get; set; }

        [JsonProperty("origin")]
        public string Origin { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("short_version")]
        public string ShortVersion { get; set; }

        /// <summary>
        /// A long is used, so build sizes past the int range still deserialize.
        /// </summary>
        [JsonProperty("size")]
        public long Size { get; set; }

        [JsonProperty("min_os")]
        public string MinOs { get; set; }

        [JsonProperty("device_family")]
        public string DeviceFamily { get; set; }

        [JsonProperty("bundle_identifier")]
        public string BundleIdentifier { get; set; }

        [JsonProperty("fingerprint")]
        public string Fingerprint { get; set; }

        /// <summary>
        /// Newtonsoft.Json parses the uploaded_at text into a DateTimeOffset, keeping the offset
        /// given in the JSON.
        /// </summary>
        [JsonProperty("uploaded_at")]
        public DateTimeOffset UploadedAt { get; set; }

        [JsonProperty("download_url")]
        public string DownloadUrl { get; set; }

        [JsonProperty("install_url")]
        public string InstallUrl { get; set; }

        /// <summary>
        /// Kept as a string, like min_os, rather than a number.
        /// </summary>
        [JsonProperty("android_min_api_level")]
        public string AndroidMinApiLevel { get; set; }

        [JsonProperty("release_notes")]
        public string ReleaseNotes { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Each element deserializes into a DistributionStore; the array stays null when the JSON
        /// has no distribution_stores field.
        /// </summary>
        [JsonProperty("distribution_stores")]
        public DistributionStore[] DistributionStores { get; set; }
    }
}
