// Stand-in for Xamarin.AndroidX.Core's NotificationCompat.Builder: builds an Android.App.Notification holding what was set.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public const int PriorityLow = -1;
        public const int PriorityHigh = 1;

        public class Builder : Java.Lang.Object
        {
            private readonly string _channelId;
            private readonly Bundle _extras = new Bundle();
            private readonly List<Notification.Action> _actions = new List<Notification.Action>();
            private string _title;
            private string _text;
            private string _ticker;
            private int _smallIcon;
            private int _color;
            private int _priority;
            private bool _autoCancel;
            private bool _ongoing;
            private string _group;
            private PendingIntent _contentIntent;

            /// <summary>
            /// The context is ignored, unlike AndroidX, which keeps it for building the platform
            /// notification.
            /// </summary>
            public Builder(Context context, string channelId)
            {
                _channelId = channelId;
            }

            public Builder SetContentTitle(string title) => Set(() => _title = title);

            public Builder SetContentText(string text) => Set(() => _text = text);

            public Builder SetTicker(string tickerText) => Set(() => _ticker = tickerText);

            public Builder SetSmallIcon(int icon) => Set(() => _smallIcon = icon);

            public Builder SetColor(int argb) => Set(() => _color = argb);

            public Builder SetPriority(int priority) => Set(() => _priority = priority);

            public Builder SetAutoCancel(bool autoCancel) => Set(() => _autoCancel = autoCancel);

            public Builder SetOngoing(bool ongoing) => Set(() => _ongoing = ongoing);

            public Builder SetGroup(string groupKey) => Set(() => _group = groupKey);

            public Builder SetContentIntent(PendingIntent intent) => Set(() => _contentIntent = intent);

            public Builder AddExtras(Bundle extras) => Set(() => _extras.PutAll(extras));

            public Builder AddAction(int icon, string title, PendingIntent intent) => Set(() => _actions.Add(new Notification.Action(icon, title, intent)));

            public Notification Build() => new Notification
            {
                ChannelId = _channelId,
                ContentTitle = _title,
                ContentText = _text,
                TickerText = _ticker,
                SmallIcon = _smallIcon,
                Color = _color,
                Priority = _priority,
                AutoCancel = _autoCancel,
                Ongoing = _ongoing,
                Group = _group,
                ContentIntent = _contentIntent,
                Extras = new Bundle(_extras),
                Actions = _actions.ToArray()
            };

            private Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }
}
