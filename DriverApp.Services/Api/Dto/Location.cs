/*
 * Converts locations between the API Location and the domain VehicleLocation. The API Location
 * tags its kind with LocationType; the domain VehicleLocation uses RoadType and plain latitude and
 * longitude. AsVehicleLocation copies whatever main road and address are present, while
 * FromVehicleLocation keeps only the part that matches RoadType and always emits coordinates. The
 * static method on Location forwards to LocationExtensions.
 */
namespace DriverApp.Services.Api.Dto
{
    using Domain;

    public class Location
    {
        public Address Address { get; set; }

        public Coordinate Coordinates { get; set; }

        public MainRoad MainRoad { get; set; }

        public string Name { get; set; }

        public string PlaceId { get; set; }

        public string RawAddress { get; set; }

        public LocationType Type { get; set; }

        public static Location FromVehicleLocation(Domain.VehicleLocation vehicleLocation)
        {
            return LocationExtensions.FromVehicleLocation(vehicleLocation);
        }
    }

    public static class LocationExtensions
    {
        public static Domain.VehicleLocation AsVehicleLocation(this Location driverLocation)
        {
            // A null input maps to null. A null MainRoad or Address likewise stays null through
            // the null-conditional calls below.
            if (driverLocation == null)
            {
                return null;
            }

            // Both coordinates fall back to 0 unless both are present. For example, Latitude 52.1
            // with Longitude null gives 0, 0, so a half-filled pair is dropped whole.
            var latitude = 0d;
            var longitude = 0d;
            if (driverLocation.Coordinates != null && driverLocation.Coordinates.Latitude.HasValue && driverLocation.Coordinates.Longitude.HasValue)
            {
                latitude = driverLocation.Coordinates.Latitude.Value;
                longitude = driverLocation.Coordinates.Longitude.Value;
            }

            return new Domain.VehicleLocation
                       {
                           Name = driverLocation.Name,
                           MainRoad = driverLocation.MainRoad?.AsMainRoad(),
                           Address = driverLocation.Address?.AsAddress(),
                           RoadType = driverLocation.Type.ToRoadType(),
                           Latitude = latitude,
                           Longitude = longitude,
                           PlaceId = driverLocation.PlaceId
                       };
        }

        /// <summary>
        /// Maps the three shared kinds by name; any other LocationType value becomes
        /// RoadType.Unknown.
        /// </summary>
        public static RoadType ToRoadType(this LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.MainRoad:
                    return RoadType.MainRoad;
                case LocationType.Address:
                    return RoadType.Address;
                case LocationType.Coordinates:
                    return RoadType.Coordinates;
                default:
                    return RoadType.Unknown;
            }
        }

        public static Location FromVehicleLocation(Domain.VehicleLocation vehicleLocation)
        {
            // There is no null guard on vehicleLocation. A MainRoad or Address is carried over
            // only when RoadType selects it, so an address on a MainRoad location is dropped.
            // RoadType Coordinates and Unknown both become LocationType.Coordinates, so Unknown
            // does not survive a round trip through AsVehicleLocation. RawAddress is always null.
            return new Location
                       {
                           MainRoad =
                               vehicleLocation.RoadType == RoadType.MainRoad
                                   ? MainRoad.FromMainRoad(vehicleLocation.MainRoad)
                                   : null,
                           Address =
                               vehicleLocation.RoadType == RoadType.Address
                                   ? Address.FromAddress(vehicleLocation.Address)
                                   : null,
                           Type = vehicleLocation.RoadType == RoadType.Address
                                      ? LocationType.Address
                                      : vehicleLocation.RoadType == RoadType.MainRoad
                                          ? LocationType.MainRoad
                                          : LocationType.Coordinates,
                           Coordinates = new Coordinate
                                             {
                                                 Latitude = vehicleLocation.Latitude,
                                                 Longitude = vehicleLocation.Longitude
                                             },
                           Name = vehicleLocation.Name,
                           PlaceId = vehicleLocation.PlaceId,
                           RawAddress = null
                       };
        }
    }
}
