/*
 * Yes/no facts about a vehicle's condition. Each is nullable, so an unanswered question stays null
 * instead of false.
 */
namespace DriverApp.Domain
{
    public class VehicleState
    {
        public bool? IsLocatedInWater { get; set; }
        public bool? IsRollable { get; set; }
        public bool? IsSteeringWheelLocked { get; set; }
        public bool? HasTrailer { get; set; }
        public bool? HasBikeCarrier { get; set; }
        public bool? HasRoofBox { get; set; }
        public bool? Leakage { get; set; }
    }
}
