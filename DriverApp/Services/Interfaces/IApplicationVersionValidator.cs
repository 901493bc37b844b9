/*
 * Asynchronously reports whether an app update is available.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IApplicationVersionValidator
    {
        Task<bool> CheckIfUpdateAvailable();
    }
}
