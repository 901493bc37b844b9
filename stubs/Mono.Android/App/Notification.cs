// Stand-in for Mono.Android's Android.App.Notification and NotificationChannel: what a notification shows and where it goes.
using Android.Media;
using Android.OS;

namespace Android.App
{
    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }

        /// <summary>
        /// Android's Notification has no title or text properties and keeps these in Extras through
        /// its builder; here they are plain properties and Extras is not filled from them.
        /// </summary>
        public string ContentTitle { get; set; }

        public string ContentText { get; set; }

        public string TickerText { get; set; }

        public int SmallIcon { get; set; }

        public int Color { get; set; }

        public int Priority { get; set; }

        public bool AutoCancel { get; set; }

        public bool Ongoing { get; set; }

        public string Group { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public Bundle Extras { get; set; } = new Bundle();

        public Action[] Actions { get; set; } = new Action[0];

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; set; }

        public NotificationImportance Importance { get; set; }

        public string Description { get; set; }

        public Net.Uri Sound { get; private set; }

        public AudioAttributes AudioAttributes { get; private set; }

        public void SetSound(Net.Uri sound, AudioAttributes audioAttributes)
        {
            Sound = sound;
            AudioAttributes = audioAttributes;
        }
    }
}
