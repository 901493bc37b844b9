// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: tells the loaded application of the lifecycle (first start SendStart, later SendResume, pause/stop SendSleep).
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private Application _application;
        private bool _started;
        private bool _asleep;

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new System.ArgumentNullException(nameof(application));
            // Only stores the application; the real LoadApplication also builds the platform view
            // and shows MainPage.
            Application.Current = application;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
            {
                _started = true;
                _application?.SendStart();
            }
            else
            {
                Wake();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            Wake();
        }

        protected override void OnPause()
        {
            Sleep();
            base.OnPause();
        }

        protected override void OnStop()
        {
            Sleep();
            base.OnStop();
        }

        private void Wake()
        {
            if (_started && _asleep)
            {
                _asleep = false;
                _application?.SendResume();
            }
        }

        private void Sleep()
        {
            if (_started && !_asleep)
            {
                _asleep = true;
                _application?.SendSleep();
            }
        }
    }
}
