/*
 * Holds the app's fixed settings: app-center identifiers, a geolocation accuracy target,
 * navigation bar colors and service endpoints. Endpoints are not cached: each property read looks
 * up its environment variable again, so a changed variable shows on the next read.
 */
using System;
using Xamarin.Forms;

namespace DriverApp.Settings
{
    public static class Config
    {
        private const string LOOPBACK_URL = "http://127.0.0.1:5080";

        public const string AppCenterAndroidForms = "YOUR_APP_CENTER_ANDROID_SECRET";
        public const string AppCenterIosForms = "YOUR_APP_CENTER_IOS_SECRET";

        public const string APP_CENTER_COMPANY_NAME = "zalrizo";
        public const string APP_CENTER_ANDROID_FORMS_APP_NAME = "DriverApp-Android";
        public const string APP_CENTER_ANDROID_FORMS_APP_API_KEY = "YOUR_APP_CENTER_API_TOKEN";

        public const double DesiredGeolocationAccuracy = 50;

        public static readonly Color NAVBAR_COLOR_DEFAULT = Color.FromHex("#1D937D");
        public static readonly Color NAVBAR_COLOR_PRIORITY = Color.FromHex("#D51C00");

        public static string ApiBaseUrl => BaseUrlFromEnvironment("DRIVERAPP_API_URL");

        public static string APP_CENTER_API_BASE_URL => BaseUrlFromEnvironment("DRIVERAPP_APPCENTER_API_URL");

        public static string GoogleMapsApiBaseUrl => BaseUrlFromEnvironment("DRIVERAPP_GOOGLE_MAPS_API_URL");

        public static string ApplicationInsightsConnectionString =>
            FromEnvironment(
                "DRIVERAPP_APPLICATIONINSIGHTS_CONNECTION_STRING",
                "InstrumentationKey=00000000-0000-0000-0000-000000000000;IngestionEndpoint=http://127.0.0.1:5081/;LiveEndpoint=http://127.0.0.1:5081/");

        /// <summary>
        /// Every trailing slash is removed after the whitespace trim, so a value of "host//"
        /// becomes "host". The loopback default has none to remove.
        /// </summary>
        private static string BaseUrlFromEnvironment(string variable) => FromEnvironment(variable, LOOPBACK_URL).TrimEnd('/');

        private static string FromEnvironment(string variable, string defaultValue)
        {
            var value = Environment.GetEnvironmentVariable(variable);
            // A variable that is unset, empty or only whitespace yields the default. Any other
            // value is returned with its surrounding whitespace removed.
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value.Trim();
        }
    }
}
