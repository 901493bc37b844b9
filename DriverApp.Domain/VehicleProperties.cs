/*
 * Lists a vehicle's registration-style data: dimensions in centimetres, weights in kilograms,
 * make, model, type and drive shaft. Most yes/no facts are nullable, so "unknown" stays distinct
 * from false. Only Is4x4 is computed; the rest are plain properties.
 */
using System;

namespace DriverApp.Domain
{
    public class VehicleProperties
    {
        /// <summary>
        /// Derived from DriveShaft: Undefined gives null, All gives true and any other value gives
        /// false. It has no setter.
        /// </summary>
        [Obsolete("AO-10798 Replaced by DriveShaft")]
        public bool? Is4x4 => DriveShaft == DriveShaft.Undefined ? (bool?)null : DriveShaft == DriveShaft.All;
        public DateTime? ApkExpireDate { get; set; }
        public string Color { get; set; }
        public string FuelTypes { get; set; }
        public bool? HasInsurance { get; set; }
        public int? HeightCm { get; set; }
        public bool? IsElectric { get; set; }
        public bool? IsForeign { get; set; }
        public bool? IsManualGear { get; set; }
        public bool? IsTrailer { get; set; }
        public int? LengthCm { get; set; }
        public int? LoadCapacityKg { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public DriveShaft DriveShaft { get; set; }
        public VehicleType Type { get; set; }
        public int? WeightKg { get; set; }
        public int? WidthCm { get; set; }
        public int? YearOfManufacture { get; set; }
    }
}
