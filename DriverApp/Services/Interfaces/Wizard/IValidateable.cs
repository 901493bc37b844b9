/*
 * Contract for an object that reports asynchronously whether it is valid.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IValidateable
    {
        Task<bool> IsValid();
    }
}
