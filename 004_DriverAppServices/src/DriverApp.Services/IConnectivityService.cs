using DriverApp.Services.Infrastructure;

namespace DriverApp.Services
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
    }
}
