/*
 * Reports connected only with full internet access; constrained or local-only access counts as
 * disconnected.
 */
using Xamarin.Essentials;

namespace DriverApp.Services
{
    public class ConnectivityService : IConnectivityService
    {
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
    }
}
