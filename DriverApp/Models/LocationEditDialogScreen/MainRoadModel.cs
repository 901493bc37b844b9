/*
 * Location on a main road, given by road name, a direction, an addition string and a numeric Hmp
 * value.
 */
using DriverApp.Services.Api.Dto;

namespace DriverApp.Models.LocationEditDialogScreen
{
    public class MainRoadModel
    {
        public string Addition { get; set; }

        public Direction Direction { get; set; }

        public double Hmp { get; set; }

        public string RoadName { get; set; }
    }
}
