/*
 * Mutable record of one damage mark: its type, plus its X and Y position kept both as a percentage
 * and in pixels, with nothing here keeping the two in step.
 */
using DriverApp.Domain;

namespace DriverApp.Models.DamageScreen
{
    public class DamageMarker
    {
        public DamageType DamageType { get; set; }

        public float XPositionInPercentage { get; set; }

        public float XPositionInPixels { get; set; }

        public float YPositionInPercentage { get; set; }
    
        public float YPositionInPixels { get; set; }
    }
}
