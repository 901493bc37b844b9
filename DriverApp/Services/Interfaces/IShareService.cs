/*
 * Shares the file at a full path, under a given title.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IShareService
    {
        Task ShareFile(string title, string fullPath);
    }
}
