/*
 * Validates a damage report against its damage-free inspection answer. Validate sends an answer of
 * No to ValidateDamageFree, which then requires a non-blank remark. An answer of Yes is valid only
 * when nothing else marks damage. For any other answer the report must show some damage.
 */
using DriverApp.Domain;
using DriverApp.Services.Interfaces;
using System.Linq;
using System.Xml;

namespace DriverApp.Services.Implementations
{
    public class DamageValidator : IDamageValidator
    {
        public bool ValidateDamageFree(Damage damage)
        {
            return !(damage.AdditionalDamage[AdditionalDamageTypes.DamageFreeInspection] == AdditionalDamageOptionTypes.No && string.IsNullOrWhiteSpace(damage.Remark));
        }

        public bool Validate(Damage damage)
        {

            if (damage.AdditionalDamage[AdditionalDamageTypes.DamageFreeInspection] == AdditionalDamageOptionTypes.No)
            {
                return ValidateDamageFree(damage);
            }

            if (damage.AdditionalDamage[AdditionalDamageTypes.DamageFreeInspection] == AdditionalDamageOptionTypes.Yes)
            {
                if (HasDamageLocations(damage))
                {
                    return false;
                }
            }

            // When the inspection answer is Yes this is always true, because the
            // DamageFreeInspection entry itself satisfies the Any check.
            return HasDamageLocations(damage) ||
                   damage.AdditionalDamage.Any(x => x.Value == AdditionalDamageOptionTypes.Yes);
        }

        private static bool HasDamageLocations(Damage damage)
        {
            if (damage.AdditionalDamage.Where(i => i.Key != AdditionalDamageTypes.DamageFreeInspection).Any(x => x.Value == AdditionalDamageOptionTypes.Yes) ||
                            damage.DamageLocations?.Any() == true)
            {
                return true;
            }

            // With no flagged extra damage and no locations, the SVG drawing counts as damage if
            // its root has any direct circle, rect or line child.
            var doc = new XmlDocument();
            doc.LoadXml(damage.SvgImage);
            var root = doc.DocumentElement;

            var selectNodes = root.SelectNodes("circle | rect | line");
            return selectNodes.Count != 0;
        }
    }
}
