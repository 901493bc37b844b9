/*
 * Supplies fixed cache key strings; only ActivityDetail varies, by embedding the given activity
 * Guid.
 */
using System;

namespace DriverApp.Services
{
    public static class CacheKey
    {
        public static string DriverAutograph() => "driver/autograph";

        public static string WhoAmI() => "driver/whoami";

        /// <summary>
        /// Each activity Guid yields its own key, for example activity/ followed by the Guid text.
        /// </summary>
        public static string ActivityDetail(Guid activityId) => $"activity/{activityId}";

        public static string DepotList() => $"depot_list";

        public static string CustomerList() => $"customer_list";

        public static string LocationSearchResults() => "driver/locations/search";
    }
}
