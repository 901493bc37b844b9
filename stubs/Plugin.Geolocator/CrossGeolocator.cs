// Stand-in for Plugin.Geolocator's CrossGeolocator: the device's GPS. It has no fix until one is
// reported through Report (by a test or the launch example); listeners then receive it.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }

    public class Geolocator : IGeolocator
    {
        private Position _lastKnown;

        public double DesiredAccuracy { get; set; } = 100;

        public bool IsListening { get; private set; }

        public bool IsGeolocationAvailable => true;

        /// <summary>
        /// Here enabled means a fix has been reported; the plugin's own value reflects whether the
        /// device's location providers are switched on.
        /// </summary>
        public bool IsGeolocationEnabled => _lastKnown != null;

        public event EventHandler<PositionEventArgs> PositionChanged;

        public void Report(Position position)
        {
            _lastKnown = position;
            if (IsListening && position != null)
            {
                PositionChanged?.Invoke(this, new PositionEventArgs(position));
            }
        }

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(_lastKnown);

        /// <summary>
        /// The timeout, token and heading arguments are ignored: with no reported fix this fails at
        /// once instead of waiting.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
        {
            return _lastKnown != null
                ? Task.FromResult(_lastKnown)
                : Task.FromException<Position>(new TaskCanceledException("No position could be obtained."));
        }

        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            if (IsListening)
            {
                throw new InvalidOperationException("This Geolocator is already listening");
            }

            IsListening = true;
            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            IsListening = false;
            return Task.FromResult(true);
        }
    }
}
