// Stand-in for Mono.Android's Android.Content.Context and ContextWrapper: one process-wide device behind every context.
using System.Collections.Generic;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        private static readonly List<Intent> _startedActivities = new List<Intent>();

        public static IReadOnlyList<Intent> StartedActivities
        {
            get
            {
                lock (_startedActivities)
                {
                    return _startedActivities.ToArray();
                }
            }
        }

        public virtual Context ApplicationContext => App.Application.Context;

        public virtual string PackageName => Res.Resources.App.PackageName;

        public Res.Resources Resources => Res.Resources.App;

        public Java.Lang.Object GetSystemService(string name) =>
            name == NotificationService ? App.NotificationManager.Device : null;

        public void StartActivity(Intent intent)
        {
            lock (_startedActivities)
            {
                _startedActivities.Add(intent);
            }
        }

        public ComponentName StartService(Intent intent) => App.Service.Start(intent);

        /// <summary>
        /// This stub does not require the started service to call StartForeground; Android stops
        /// the app if the service fails to do so within a few seconds.
        /// </summary>
        public ComponentName StartForegroundService(Intent intent) => App.Service.Start(intent);

        public bool StopService(Intent intent) => App.Service.Stop(intent.Component?.Type);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context @base)
        {
            BaseContext = @base;
        }

        public Context BaseContext { get; }
    }
}
