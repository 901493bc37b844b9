/*
 * Turns a domain Damage into the SetDamage command that IDriverClient.PostDamage sends; the static
 * SetDamage.FromDamage only forwards to DamageExtensions.FromDamage.
 */
using DriverApp.Domain;
using DriverApp.Services.Api.Dto;
using System.Collections.Generic;
using System.Linq;

namespace DriverApp.Services.Api.Commands
{
    public class SetDamage
    {
        public List<Dto.DamageLocation> DamageLocations { get; set; }

        public string Remark { get; set; }

        public Dictionary<AdditionalDamageTypes, AdditionalDamageOptionTypes> AdditionalDamage { get; set; }

        public static SetDamage FromDamage(Damage damage)
        {
            return DamageExtensions.FromDamage(damage);
        }
    }

    public static class DamageExtensions
    {
        public static SetDamage FromDamage(Damage damage)
        {
            // A null DamageLocations becomes an empty list, and each location copies its type, X
            // and Y. AdditionalDamage is copied into a new dictionary and, unlike the locations,
            // must not be null, because ToDictionary throws on a null source.
            return new SetDamage
            {
                DamageLocations = damage.DamageLocations?.Select(c => new Dto.DamageLocation
                {
                    DamageType = c.DamageType,
                    X = c.X,
                    Y = c.Y
                })?.ToList() ?? new List<Dto.DamageLocation>(),
                Remark = damage.Remark,
                AdditionalDamage = damage.AdditionalDamage.ToDictionary(x => x.Key, x => x.Value)
            };
        }
    }
}
