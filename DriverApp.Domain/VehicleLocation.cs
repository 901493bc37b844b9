/*
 * Describes where a vehicle is, either as a main-road position, a street address or bare
 * coordinates, chosen by RoadType. The computed properties and the two Get methods read that field
 * and build display text from the matching fields. The private Format helpers assemble the pieces.
 * Every text is trimmed, so missing parts leave no stray spaces at the ends.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DriverApp.Domain
{
    public class VehicleLocation
    {
        public Address Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public MainRoad MainRoad { get; set; }
        public string Name { get; set; }
        public string PlaceId { get; set; }
        public RoadType RoadType { get; set; }

        /// <summary>
        /// Returns the road name only for a main road that has one. Any other case gives the
        /// three-dot placeholder.
        /// </summary>
        public string RoadIndicator
        {
            get
            {
                if (RoadType == RoadType.MainRoad)
                {
                    if (!string.IsNullOrEmpty(MainRoad?.RoadName))
                    {
                        return MainRoad.RoadName;
                    }
                }
                return "···";
            }
        }

        /// <summary>
        /// For a main road this returns the direction. For an address it returns the street and
        /// house number. For coordinates it returns bracketed lat/long, and otherwise an empty
        /// string.
        /// </summary>
        public string RoadLocation
        {
            get
            {
                if (RoadType == RoadType.MainRoad)
                {
                    if (!string.IsNullOrEmpty(MainRoad?.Direction))
                    {
                        return MainRoad.Direction;
                    }
                }

                if (RoadType == RoadType.Address)
                {
                    // The test is on City, yet street and number are returned. A blank city falls
                    // through to the empty result even when the street is filled.
                    if (!string.IsNullOrEmpty(Address?.City))
                    {
                        return $"{Address.StreetName} {Address.HouseNumber}";
                    }
                }

                if (RoadType == RoadType.Coordinates)
                {
                    return FormatLatitudeLongitude();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// For a main road with a nonzero hectometre value, this returns that value as invariant
        /// text, e.g. 12.3 gives "12.3". For an address with a street, it returns the city in upper
        /// case and the name. Otherwise it returns Name, which may be null.
        /// </summary>
        public string RoadName
        {
            get
            {
                // The double.Epsilon check treats only an exact zero as "no value".
                if (RoadType == RoadType.MainRoad && MainRoad != null && Math.Abs(MainRoad.Hmp) > double.Epsilon)
                {
                    return MainRoad.Hmp.ToString(CultureInfo.InvariantCulture);
                }

                if (RoadType == RoadType.Address)
                {
                    if (!string.IsNullOrEmpty(Address?.StreetName))
                    {
                        var output = Address?.City?.ToUpper() ?? "";

                        // The dash goes in only when both city and name are present. City "c" with
                        // name "N" gives "C - N", and a city alone gives "C".
                        if (!string.IsNullOrWhiteSpace(Address?.City) && !string.IsNullOrWhiteSpace(Name))
                        {
                            output += " - ";
                        }

                        return (output + Name).Trim();
                    }
                }

                return Name;
            }
        }

        /// <summary>
        /// Main road and coordinates use the same text as GetFullDescription. Only the address case
        /// differs, giving the short one-line form.
        /// </summary>
        public string GetDescription()
        {
            switch (RoadType)
            {
                case RoadType.MainRoad:
                    return FormatMainRoad();
                case RoadType.Address:
                    return FormatShortAddress();
                case RoadType.Coordinates:
                    return FormatCoordinates();
                default:
                    // Unknown road types fall back to the trimmed name, which is null when Name is
                    // null.
                    return Name?.Trim();
            }
        }

        public string GetFullDescription()
        {
            switch (RoadType)
            {
                case RoadType.MainRoad:
                    return FormatMainRoad();
                case RoadType.Address:
                    return FormatFullAddress();
                case RoadType.Coordinates:
                    return FormatCoordinates();
                default:
                    return Name?.Trim();
            }
        }

        /// <summary>
        /// City "c", name "N", street "S" and number "3" give "C - N, S 3". Missing parts simply
        /// drop out, so street "S" alone gives "S".
        /// </summary>
        private string FormatShortAddress()
        {
            var output = string.Empty;

            if (!string.IsNullOrWhiteSpace(Address?.City))
            {
                output = $"{Address?.City?.ToUpper()} - ";
            }

            if (!string.IsNullOrWhiteSpace(Name))
            {
                output += $"{Name}, ";
            }

            return (output + $"{Address?.StreetName} {Address?.HouseNumber}").Trim();
        }

        private string FormatFullAddress()
        {
            var output = string.Empty;

            if (!string.IsNullOrWhiteSpace(Name))
            {
                output = $"{Name}\r\n\r\n"; //Name is labelled as Place by Google
            }

            // The address spans two CRLF-separated lines: street and number, then postal code and
            // upper-case city. If every part is missing, trimming reduces it to an empty string.
            return (output + $"{Address?.StreetName} {Address?.HouseNumber}\r\n" +
                    $"{Address?.PostalCode} {Address?.City?.ToUpper()}").Trim();
        }

        /// <summary>
        /// Prefixes the name when present: name "N" gives "N [1.235,-7.500]"; without a name the
        /// leading space is trimmed away.
        /// </summary>
        private string FormatCoordinates()
        {
            var output = string.Empty;

            if (!string.IsNullOrWhiteSpace(Name))
            {
                output = Name;
            }

            return (output + $" {FormatLatitudeLongitude()}").Trim();
        }
        private string FormatMainRoad()
        {
            // This helper is valid only for main roads, so a caller must check RoadType first.
            if (RoadType != RoadType.MainRoad)
                throw new InvalidEnumArgumentException($"Try to format mainroad but roadtype is set to {RoadType}");

            // Hmp and Direction are joined with no space: road "R", Hmp 12.3, direction "a" and
            // addition "x" give "R 12.3a x". A null MainRoad yields an empty string.
            return (MainRoad?.RoadName + " " + MainRoad?.Hmp.ToString(CultureInfo.InvariantCulture) + MainRoad?.Direction + " " + MainRoad?.Addition).Trim();
        }

        /// <summary>
        /// Each value is rounded to three decimals with a dot separator whatever the device
        /// culture: 1.23456 and -7.5 give "[1.235,-7.500]".
        /// </summary>
        private string FormatLatitudeLongitude()
        {
            return $"[{Latitude.ToString("#0.000", CultureInfo.InvariantCulture)},{Longitude.ToString("#0.000", CultureInfo.InvariantCulture)}]";
        }
    }

    public class MainRoad
    {
        public string Addition { get; set; }
        public string Direction { get; set; }
        public double Hmp { get; set; }
        public string RoadName { get; set; }
    }

    public class Address
    {
        public string City { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string HouseNumber { get; set; }
        public string PostalCode { get; set; }
        public string StreetName { get; set; }
    }
}
