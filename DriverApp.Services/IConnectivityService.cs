/*
 * Exposes one synchronous, read-only flag telling whether a connection is available.
 */
namespace DriverApp.Services
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
    }
}
