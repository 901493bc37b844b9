/*
 * Groups damage marks, a remark, an SVG image string and extra damage answers. AdditionalDamage
 * starts as an empty dictionary holding one option per type, while DamageLocations starts null.
 */
using System.Collections.Generic;

namespace DriverApp.Domain
{
    public class Damage
    {
        public List<DamageLocation> DamageLocations { get; set; }
        public string Remark { get; set; }
        public string SvgImage { get; set; }
        public Dictionary<AdditionalDamageTypes, AdditionalDamageOptionTypes> AdditionalDamage { get; set; } = new Dictionary<AdditionalDamageTypes, AdditionalDamageOptionTypes>();
    }
}
