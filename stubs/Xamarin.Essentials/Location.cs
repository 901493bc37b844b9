// Stand-in for Xamarin.Essentials' Location: a coordinate and the great-circle distance between two of them.
using System;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public class Location
    {
        private const double EarthRadiusKilometers = 6371.0;
        private const double KilometersPerMile = 1.609344;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            var dLat = ToRadians(locationEnd.Latitude - locationStart.Latitude);
            var dLon = ToRadians(locationEnd.Longitude - locationStart.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(locationStart.Latitude)) * Math.Cos(ToRadians(locationEnd.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var kilometers = EarthRadiusKilometers * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? kilometers / KilometersPerMile : kilometers;
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
    }
}
