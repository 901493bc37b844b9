// Stand-in for Mono.Android's Android.App.Service: created on first start, OnStartCommand per start, OnDestroy on stop; the running ones are in Service.Running.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum StartCommandResult
    {
        NotSticky = 2,
        RedeliverIntent = 3,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public enum StopForegroundFlags
    {
        Detach = 2,
        Remove = 1
    }

    public abstract class Service : ContextWrapper
    {
        private static readonly object _gate = new object();
        private static readonly List<Service> _running = new List<Service>();
        private static int _lastStartId;

        private int? _foregroundId;

        protected Service() : base(null)
        {
        }

        public static IReadOnlyList<Service> Running
        {
            get
            {
                lock (_gate)
                {
                    return _running.ToArray();
                }
            }
        }

        public bool IsForeground => _foregroundId != null;

        public virtual void OnCreate()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification)
        {
            if (!NotificationManager.Device.HasChannel(notification.ChannelId))
            {
                throw new InvalidOperationException("Bad notification for startForeground: invalid channel " + notification.ChannelId);
            }

            NotificationManager.Device.Notify(id, notification);
            _foregroundId = id;
        }

        public void StopForeground(StopForegroundFlags flags)
        {
            if (_foregroundId is int id && flags == StopForegroundFlags.Remove)
            {
                NotificationManager.Device.Cancel(id);
            }

            _foregroundId = null;
        }

        public void StopSelf() => Stop(GetType());

        internal static ComponentName Start(Intent intent)
        {
            var type = intent.Component?.Type ?? throw new ArgumentException("Service Intent must be explicit: " + intent.Action);
            lock (_gate)
            {
                var service = _running.FirstOrDefault(s => s.GetType() == type);
                if (service == null)
                {
                    service = (Service)Activator.CreateInstance(type);
                    _running.Add(service);
                    service.OnCreate();
                }

                // Unlike Android, which calls onStartCommand later on the main thread and uses the
                // returned StartCommandResult to decide whether a killed service is restarted,
                // this stub calls it at once, inside the lock, with no flags, and ignores the
                // result.
                service.OnStartCommand(intent, 0, ++_lastStartId);
                return intent.Component;
            }
        }

        internal static bool Stop(Type type)
        {
            lock (_gate)
            {
                var service = _running.FirstOrDefault(s => s.GetType() == type);
                if (service == null)
                {
                    return false;
                }

                _running.Remove(service);
                // OnDestroy runs synchronously here, on whichever thread stopped the service;
                // Android calls it later on the main thread.
                service.OnDestroy();
                service.StopForeground(StopForegroundFlags.Remove);
                return true;
            }
        }
    }
}
