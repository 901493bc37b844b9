/*
 * For objects that need an asynchronous initialisation step.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IInitializeAsync
    {
        Task InitializeAsync();
    }
}
