// Stand-in for Mono.Android's Android.App.PendingIntent: an intent handed to the system; Send (a tap) starts its activity or foreground service.
using System;
using Android.Content;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly Intent _intent;
        private readonly bool _service;
        private bool _sent;

        private PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool service = false)
        {
            _context = context;
            _intent = intent;
            _service = service;
            RequestCode = requestCode;
            Flags = flags;
        }

        public int RequestCode { get; }

        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent(context, requestCode, intent, flags);

        /// <summary>
        /// Each call makes a separate object here. Android instead returns the existing
        /// PendingIntent for a matching intent and request code, and with UpdateCurrent replaces
        /// its extras.
        /// </summary>
        public static PendingIntent GetForegroundService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent(context, requestCode, intent, flags, true);

        public void Send()
        {
            if (_sent && Flags.HasFlag(PendingIntentFlags.OneShot))
            {
                throw new CanceledException();
            }

            _sent = true;
            if (_service)
            {
                _context.StartForegroundService(_intent);
                return;
            }

            _context.StartActivity(_intent);
        }

        public class CanceledException : Exception
        {
        }
    }
}
