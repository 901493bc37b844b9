/*
 * API transfer shapes for places and positions, with converters to and from domain and geolocator
 * types. Address nests the domain address's flat country name and code in a Country object, and
 * AsAddress flattens it back. Coordinate and DeviceLocation copy their values from domain and
 * geolocator types. Every converter here returns null for null input instead of throwing.
 */
using Plugin.Geolocator.Abstractions;
using System;

namespace DriverApp.Services.Api.Dto
{
    public class Address
    {
        public string StreetName { get; set; }

        public string HouseNumber { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public Country Country { get; set; }

        /// <summary>
        /// Copies field by field. The domain Country and CountryCode strings always go into a new
        /// Country, even when both are null, so a non-null result never has a null Country.
        /// </summary>
        public static Address FromAddress(Domain.Address address)
        {
            if (address == null)
            {
                return null;
            }

            return new Address
            {
                StreetName = address.StreetName,
                HouseNumber = address.HouseNumber,
                PostalCode = address.PostalCode,
                City = address.City,
                Country = new Country { Name = address.Country, Code = address.CountryCode }
            };
        }
    }

    public class Country
    {
        public string Name { get; set; }

        public string Code { get; set; }
    }

    public class Coordinate
    {
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public static Coordinate FromCoordinate(Domain.Coordinate coordinate)
        {
            return coordinate == null ? null : new Coordinate { Latitude = coordinate.Latitude, Longitude = coordinate.Longitude };
        }
    }

    public class DeviceLocation
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Accuracy { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Copies the fix unchanged and keeps the Position's DateTimeOffset, so the timestamp keeps
        /// its offset.
        /// </summary>
        public static DeviceLocation FromPosition(Position position)
        {
            if (position == null)
            {
                return null;
            }

            return new DeviceLocation
            {
                Latitude = position.Latitude,
                Longitude = position.Longitude,
                Accuracy = position.Accuracy,
                Timestamp = position.Timestamp
            };
        }
    }

    public class DamageLocation
    {
        public Domain.DamageType DamageType { get; set; }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public static class AddressExtensions
    {
        public static Domain.Address AsAddress(this Address address)
        {
            if (address == null)
            {
                return null;
            }

            // A missing Country gives null name and code through the null-conditional reads
            // instead of throwing.
            return new Domain.Address
            {
                StreetName = address.StreetName,
                HouseNumber = address.HouseNumber,
                PostalCode = address.PostalCode,
                City = address.City,
                Country = address.Country?.Name,
                CountryCode = address.Country?.Code
            };
        }
    }
}
