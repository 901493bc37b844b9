/*
 * Two checks on a damage record: one for being damage-free, and one general.
 */
using DriverApp.Domain;

namespace DriverApp.Services.Interfaces
{
    public interface IDamageValidator
    {
        bool ValidateDamageFree(Damage damage);

        bool Validate(Damage damage);
    }
}
