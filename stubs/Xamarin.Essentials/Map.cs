// Stand-in for Xamarin.Essentials' Map: requests to open the maps app are recorded.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NavigationMode
    {
        None,
        Default,
        Bicycling,
        Driving,
        Transit,
        Walking
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        public static List<(Location Location, MapLaunchOptions Options)> Opened { get; } = new List<(Location, MapLaunchOptions)>();

        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            lock (Opened)
            {
                // A null options gets defaults here; Xamarin.Essentials throws instead.
                Opened.Add((location, options ?? new MapLaunchOptions()));
            }

            return Task.CompletedTask;
        }
    }
}
