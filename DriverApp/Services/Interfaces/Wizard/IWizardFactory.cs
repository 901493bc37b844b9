/*
 * Contract for building a wizard asynchronously from an activity identifier parameter.
 */
using System.Threading.Tasks;
using DriverApp.Models;

namespace DriverApp.Services.Interfaces.Wizard
{
    public interface IWizardFactory
    {
        Task<IWizard> Create(ActivityIdParameter parameters);
    }
}
