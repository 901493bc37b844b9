// Stand-in for Mono.Android's Android.App.NotificationManager and StatusBarNotification: the one notification shade; posts, cancels and posts dropped for want of a channel are recorded.
using System.Collections.Generic;
using System.Linq;
using Android.Service.Notification;

namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        private readonly object _gate = new object();
        private readonly List<StatusBarNotification> _active = new List<StatusBarNotification>();
        private readonly List<StatusBarNotification> _posted = new List<StatusBarNotification>();
        private readonly List<StatusBarNotification> _cancelled = new List<StatusBarNotification>();
        private readonly List<StatusBarNotification> _dropped = new List<StatusBarNotification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        private NotificationManager()
        {
        }

        internal static NotificationManager Device { get; } = new NotificationManager();

        public IReadOnlyList<StatusBarNotification> Posted => Snapshot(_posted);

        public IReadOnlyList<StatusBarNotification> Cancelled => Snapshot(_cancelled);

        public IReadOnlyList<StatusBarNotification> Dropped => Snapshot(_dropped);

        public IList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (_gate)
                {
                    return _channels.Values.ToList();
                }
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_gate)
            {
                // Replaces any channel with the same id outright, whereas Android keeps an
                // existing channel and updates only its name, description and group.
                _channels[channel.Id] = channel;
            }
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (_gate)
            {
                return _channels.GetValueOrDefault(channelId);
            }
        }

        public void Notify(int id, Notification notification) => Notify(null, id, notification);

        public void Notify(string tag, int id, Notification notification)
        {
            var posted = new StatusBarNotification(tag, id, notification);
            lock (_gate)
            {
                // Drops any notification whose channel id is null or was never created, as Android
                // 8.0 and later do, but with no older-version path where channels are ignored.
                if (!HasChannel(notification.ChannelId))
                {
                    _dropped.Add(posted);
                    return;
                }

                _active.RemoveAll(n => n.Tag == tag && n.Id == id);
                _active.Add(posted);
                _posted.Add(posted);
            }
        }

        public void Cancel(int id) => Cancel(null, id);

        public void Cancel(string tag, int id)
        {
            lock (_gate)
            {
                var active = _active.FirstOrDefault(n => n.Tag == tag && n.Id == id);
                if (active != null)
                {
                    _active.Remove(active);
                    _cancelled.Add(active);
                }
            }
        }

        public StatusBarNotification[] GetActiveNotifications() => Snapshot(_active);

        internal bool HasChannel(string channelId)
        {
            lock (_gate)
            {
                return channelId != null && _channels.ContainsKey(channelId);
            }
        }

        private StatusBarNotification[] Snapshot(List<StatusBarNotification> list)
        {
            lock (_gate)
            {
                return list.ToArray();
            }
        }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(string tag, int id, App.Notification notification)
        {
            Tag = tag;
            Id = id;
            Notification = notification;
        }

        public string Tag { get; }

        public int Id { get; }

        public App.Notification Notification { get; }
    }
}
