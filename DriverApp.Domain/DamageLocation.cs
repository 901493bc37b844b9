/*
 * Marks one damage of a given type at an X, Y position stored as floats.
 */
namespace DriverApp.Domain
{
    public class DamageLocation
    {
        public DamageType DamageType { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
