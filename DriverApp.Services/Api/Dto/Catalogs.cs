/*
 * Enums shared by the API DTOs; only Direction and LocationType carry StringEnumConverter, so
 * Json.NET writes those two by name, e.g. "MainRoad" instead of 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DriverApp.Services.Api.Dto
{
    public enum LocationSource
    {
        Unknown = 0,

        Google = 1,

        RelationAddress = 2,

        Road = 3
    }

    public enum FunctionType
    {
        Salvor = 0
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum Direction
    {
        Unknown = 0,

        Li = 1,

        Re = 2,

        EastBound = 3,

        WestBound = 4
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum LocationType
    {
        Unknown = 0,

        MainRoad = 1,

        Coordinates = 2,

        Address = 3
    }

    public enum DriverLocationType
    {
        Unknown,
        MainRoad,
        Coordinates,
        Address
    }

    public enum OrderValidationCheckResultType
    {
        None,
        Pass,
        Warn,
        Error,
        /// <summary>
        /// These are aliases, not new members: Warning equals Warn (2) and Failed equals Error (3),
        /// so either name compares equal.
        /// </summary>
        Warning = Warn,
        Failed = Error
    }
}
