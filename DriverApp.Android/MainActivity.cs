/*
 * Hosts the Xamarin.Forms app on Android. On creation it registers Android implementations of the
 * platform service interfaces and builds the service provider with App.BootstrapDependencies. It
 * then initializes image loading, the geofence listener and notification channels, and loads an
 * App built around the resolved AppViewModel. A notification action from the launching intent is
 * stored as startup parameters before the app loads, while actions from later intents go to the
 * view model's HandleNotification command. Objects tied to the activity's lifetime sit in one
 * disposable that OnDestroy releases.
 */
using System;
using Android.App;
using System.Net.Http;
using Android.Content.PM;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms.Platform;
using Microsoft.Extensions.DependencyInjection;
using Forms = Xamarin.Forms.Forms;
using FormsMaterial = Xamarin.Forms.FormsMaterial;
using Acr.UserDialogs;
using DriverApp.Models.Notification;
using DriverApp.Droid.Helpers;
using DriverApp.Setup;
using DriverApp.Droid.PlatformServices;
using DriverApp.Droid.Services;
using DriverApp.Services.Interfaces;
using DriverApp.PlatformServices;
using DriverApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

namespace DriverApp.Droid
{
    [Activity(Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.User)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Holds the CompositeDisposable created in CreateApp; assigning a new one disposes the
        /// previous one.
        /// </summary>
        private readonly SerialDisposable _activationDisposable = new SerialDisposable();

        /// <summary>
        /// Set only at the end of OnCreate, after LoadApplication, and never cleared in OnDestroy.
        /// </summary>
        public static FormsAppCompatActivity Instance { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Forces light mode whatever the device theme is.
            AndroidX.AppCompat.App.AppCompatDelegate.DefaultNightMode = AndroidX.AppCompat.App.AppCompatDelegate.ModeNightNo;
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            base.OnCreate(savedInstanceState);
            var app = CreateApp(savedInstanceState);

            // TryGetNotificationAction can return null, as OnNewIntent checks; a null is stored
            // here as it is.
            if (Intent != null)
            {
                var notificationAction = IntentHelper.TryGetNotificationAction(Intent);
                app.ViewModel.StartupParameters = notificationAction;
            }

            Rg.Plugins.Popup.Popup.Init(this);
            LoadApplication(app);
            Instance = this;
        }

        /// <summary>
        /// Ignores intents without a notification action, or when Application.Current is not this
        /// App.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            var notificationAction = IntentHelper.TryGetNotificationAction(intent);
            if (notificationAction is null)
                return;
            var app = Xamarin.Forms.Application.Current as App;
            if (app is null)
                return;
            // The observable from Execute is subscribed with no handlers, and the subscription is
            // not kept.
            app.ViewModel.HandleNotification.Execute(notificationAction).Subscribe();
        }

        private App CreateApp(Bundle savedInstanceState)
        {
            var services = new ServiceCollection();
            // Assigned before App.BootstrapDependencies runs; each call builds a new handler that
            // unpacks gzip and deflate responses.
            Setup.Platform.HandlerProvider = () => new Xamarin.Android.Net.AndroidClientHandler
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
            };

            // These libraries get this activity before any service is resolved from the provider.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            Forms.Init(this, savedInstanceState);
            FormsMaterial.Init(this, savedInstanceState);
            CachedImageRenderer.Init(true);
            CachedImageRenderer.InitImageViewHandler();
            services
                .AddSingleton<IPlatformFirebaseService, AndroidFirebaseService>()
                .AddSingleton<IPlatformStatusBarService, AndroidStatusBarService>()
                .AddSingleton<IPlatformBatchUploadService, AndroidBatchUploadService>()
                .AddSingleton<IScreenOrientationService, AndroidScreenOrientationService>()
                .AddSingleton<IApplicationVersionValidator, AndroidApplicationVersionValidator>()
                .AddSingleton<IMediaPermissionsService, AndroidMediaPermissionsService>();

            var disposables = new CompositeDisposable();
            // A second CreateApp on the same activity would dispose the earlier composite and its
            // geofence listener.
            _activationDisposable.Disposable = disposables;
            
            var serviceProvider = App.BootstrapDependencies(services);
            
            // Fully initialize disposable dependencies in app start time
            ImageService.Instance.Initialize(serviceProvider.GetRequiredService<Configuration>());
            // The listener lives until OnDestroy, when it is disposed through the composite.
            disposables.Add(new AndroidGeofenceListener(serviceProvider.GetRequiredService<IGeofencingService>()));

            // Initialize services
            NotificationChannelHelper.Instance.CreateNotificationChannels();
            
            // Activate view model
            var vm = serviceProvider.GetRequiredService<AppViewModel>();

            var app = new App(vm);
            return app;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Permission results go to both Xamarin.Essentials and Plugin.Permissions, so requests
            // made through either library complete, and then to the base class.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnDestroy()
        {
            // Disposes the current composite, including the geofence listener.
            _activationDisposable.Dispose();
            base.OnDestroy();
        }
    }
}
