/*
 * Hands out increasing notification ids starting at 1, using an atomic increment so concurrent
 * callers get distinct values.
 */
using System.Threading;

namespace DriverApp.Droid.Helpers
{
    public static class NotificationIdHelper
    {
        private static int _lastId;

        public static int GetNextId() => Interlocked.Increment(ref _lastId);
    }
}
