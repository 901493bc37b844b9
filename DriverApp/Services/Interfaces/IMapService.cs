/*
 * Opens a map at a point; it takes longitude before latitude.
 */
using System.Threading.Tasks;

namespace DriverApp.Services.Interfaces
{
    public interface IMapService
    {
        Task OpenMap(double longitude, double latitude);
    }
}
