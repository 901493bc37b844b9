/*
 * Decides whether an activity needs a signature, and checks asynchronously whether its signature
 * is valid.
 */
using System.Threading.Tasks;
using DriverApp.Domain;

namespace DriverApp.Services.Interfaces
{
    public interface ISignatureValidator
    {
        Task<bool> Validate(ActivityDetails activity);

        bool IsSignatureNeeded(ActivityDetails activity);
    }
}
