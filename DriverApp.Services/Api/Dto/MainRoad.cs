/*
 * Converts main-road positions between the API form, where Direction is an enum, and the domain
 * form, where it is a string. Road name, Hmp and addition are copied unchanged.
 */
namespace DriverApp.Services.Api.Dto
{
using System;

    public class MainRoad
    {
        public string Addition { get; set; }

        public Direction Direction { get; set; }

        public double Hmp { get; set; }

        public string RoadName { get; set; }

        public static MainRoad FromMainRoad(Domain.MainRoad mainRoad)
        {
            return MainRoadExtensions.FromMainRoad(mainRoad);
        }
    }

    public static class MainRoadExtensions
    {
        public static Domain.MainRoad AsMainRoad(this MainRoad mainRoad)
        {
            // There is no null guard. Direction.ToString() writes the member name, so FromMainRoad
            // can parse it back.
            return new Domain.MainRoad
                       {
                           RoadName = mainRoad.RoadName,
                           Hmp = mainRoad.Hmp,
                           Direction = mainRoad.Direction.ToString(),
                           Addition = mainRoad.Addition
                       };
        }

        public static MainRoad FromMainRoad(Domain.MainRoad mainRoad)
        {
            var direction = Direction.Unknown;
            // Null or empty text means Direction.Unknown. Any other text must be a member name or
            // a number, because Enum.Parse here is case-sensitive and throws ArgumentException
            // otherwise, for example on a single space.
            if (!string.IsNullOrEmpty(mainRoad.Direction))
            {
                direction = (Direction)Enum.Parse(typeof(Direction), mainRoad.Direction);
            }

            return new MainRoad
                       {
                           RoadName = mainRoad.RoadName,
                           Hmp = mainRoad.Hmp,
                           Direction = direction,
                           Addition = mainRoad.Addition
                       };
        }
    }
}
