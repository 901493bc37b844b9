// Stand-in for Mono.Android's Android.App.Activity: a screen whose lifecycle is driven from outside through the Perform* calls, as Android's instrumentation does.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        public Activity() : base(null)
        {
        }

        public Intent Intent { get; set; }

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public Window Window { get; } = new Window();

        /// <summary>
        /// Calls the override directly: unlike Android, nothing checks that an override called the
        /// base method.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        public void PerformStart() => OnStart();

        public void PerformResume() => OnResume();

        public void PerformPause() => OnPause();

        public void PerformStop() => OnStop();

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public void PerformDestroy() => OnDestroy();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }
    }
}
