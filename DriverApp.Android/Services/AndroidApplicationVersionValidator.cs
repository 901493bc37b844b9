/*
 * Asks the App Center API for the latest Production-store release and reports whether it is newer
 * than the installed build. A release only counts once it has been uploaded for more than a day.
 * ConvertAndroidVersion turns both version strings into System.Version before they are compared.
 * Any failure, such as a bad HTTP status or an unparsable version, is logged and tracked, and the
 * method then answers false.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DriverApp.Models.AppCenter;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DriverApp.Droid.Services
{
    public class AndroidApplicationVersionValidator : IApplicationVersionValidator
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger<AndroidApplicationVersionValidator> _logger;

        public AndroidApplicationVersionValidator(HttpClient httpClient, ILogger<AndroidApplicationVersionValidator> logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }

        public async Task<bool> CheckIfUpdateAvailable()
        {
            try
            {
                using (var request = new HttpRequestMessage { Method = HttpMethod.Get })
                {
                    request.RequestUri = new Uri($"{DriverApp.Settings.Config.APP_CENTER_API_BASE_URL}/v0.1/apps/{DriverApp.Settings.Config.APP_CENTER_COMPANY_NAME}/{DriverApp.Settings.Config.APP_CENTER_ANDROID_FORMS_APP_NAME}/distribution_stores/Production/latest_release");
                    request.Headers.Add("X-API-Token", DriverApp.Settings.Config.APP_CENTER_ANDROID_FORMS_APP_API_KEY);
                    request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    using (var response = await _httpClient.SendAsync(request, System.Threading.CancellationToken.None).ConfigureAwait(false))
                    {
                        // Throws on a non-success status, so the catch below turns it into false.
                        response.EnsureSuccessStatusCode();

                        var content = await response.Content.ReadAsStringAsync();
                        var latestReleaseResponse = JsonConvert.DeserializeObject<LatestVersion>(content);

                        if (latestReleaseResponse?.Version != null)
                        {
                            // Releases uploaded within the last 24 hours are ignored, as is a
                            // response without a version; both paths reach the final return false.
                            if (latestReleaseResponse.UploadedAt <
                                DateTimeOffset.Now.AddDays(-1))
                            {
                                var currentVersion = ConvertAndroidVersion(Xamarin.Essentials.VersionTracking.CurrentVersion);

                                var onlineVersion = ConvertAndroidVersion(latestReleaseResponse.Version);

                                // If either side fails to convert it is null, which means no
                                // update.
                                return currentVersion != null && onlineVersion != null &&
                                       currentVersion < onlineVersion;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Android CheckIfUpdateAvailable failed");
                ErrorTracker.TrackError(ex);
            }

            return false;
        }

        private static Version ConvertAndroidVersion(string versionString)
        {
            // Strings of nine characters or fewer, dots included, are rejected up front.
            if (string.IsNullOrWhiteSpace(versionString) || versionString.Length <= 9)
                return null;

            // With the dots removed, the digits are split by position 4-2-2-2: "1234.56.78.90"
            // becomes "1234567890" and then Version(1234, 56, 78, 90). Fewer than ten digits or
            // any non-digit makes Substring or int.Parse throw, which the caller's catch handles.
            versionString = versionString.Replace(".", string.Empty);

            return new Version(
                int.Parse(versionString.Substring(0, 4)),
                int.Parse(versionString.Substring(4, 2)),
                int.Parse(versionString.Substring(6, 2)),
                int.Parse(versionString.Substring(8, 2)));
        }
    }
}
