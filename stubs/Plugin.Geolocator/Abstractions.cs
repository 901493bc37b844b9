// Stand-in for Plugin.Geolocator.Abstractions: a GPS fix, the listener settings and the geolocator contract.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position()
        {
        }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.Now;
        }

        public DateTimeOffset Timestamp { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public double Accuracy { get; set; }

        public double Speed { get; set; }

        public double Heading { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; }
    }

    public enum ActivityType
    {
        Other,
        AutomotiveNavigation,
        Fitness,
        OtherNavigation
    }

    public class ListenerSettings
    {
        public ActivityType ActivityType { get; set; }

        public bool AllowBackgroundUpdates { get; set; }

        public bool DeferLocationUpdates { get; set; }

        public double? DeferralDistanceMeters { get; set; }

        public TimeSpan? DeferralTime { get; set; }

        public bool ListenForSignificantChanges { get; set; }

        public bool PauseLocationUpdatesAutomatically { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        bool IsListening { get; }

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        event EventHandler<PositionEventArgs> PositionChanged;

        Task<Position> GetLastKnownLocationAsync();

        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);

        Task<bool> StopListeningAsync();
    }
}
