// Stand-in for Xamarin.Essentials' Connectivity: the device is online unless a test sets NetworkAccess.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Bluetooth,
        Cellular,
        Ethernet,
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Internet until a test sets it, where the real NetworkAccess is read-only and follows the
        /// device.
        /// </summary>
        private static NetworkAccess _networkAccess = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get => _networkAccess;
            set
            {
                if (_networkAccess == value)
                {
                    return;
                }

                _networkAccess = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value, ConnectionProfiles));
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles
        {
            get
            {
                if (_networkAccess == NetworkAccess.None)
                {
                    return Enumerable.Empty<ConnectionProfile>();
                }

                // Lists this machine's up, non-loopback interfaces, so Cellular and Bluetooth
                // never appear and other types map to Unknown.
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(x => x.NetworkInterfaceType switch
                    {
                        NetworkInterfaceType.Wireless80211 => ConnectionProfile.WiFi,
                        NetworkInterfaceType.Ethernet => ConnectionProfile.Ethernet,
                        _ => ConnectionProfile.Unknown
                    })
                    .Distinct()
                    .ToList();
            }
        }
    }
}
