/*
 * Sets up the Xamarin.Forms app around an injected AppViewModel, starting on an empty page inside
 * a NavigationPage. On start it launches App Center analytics and crash reporting, installs an App
 * Center error tracker and a handler for unhandled exceptions, then runs the view model's Startup
 * command. BootstrapDependencies is a separate static entry that builds the service provider and
 * initializes the authentication behaviour.
 */
using System;
using System.Reactive;
using Xamarin.Forms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ReactiveUI;
using Serilog;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using DriverApp.Services.ErrorTracking;
using DriverApp.Setup;
using DriverApp.ViewModels;
using DriverApp.Settings;

namespace DriverApp
{
    public partial class App : Application
    {
        public AppViewModel ViewModel { get; }

        public App(AppViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;

            // An empty placeholder page, wrapped in a NavigationPage so pages can be pushed onto
            // its stack.
            MainPage = new NavigationPage(new ContentPage());
        }
        
        protected override void OnStart()
        {
            InitializeAppCenter();
            ErrorTracker.Current = new AppCenterTracker();
            AppDomain.CurrentDomain.UnhandledException += GlobalExceptionHandler;
            
            // Execute returns a cold observable, so the command runs only once Subscribe is
            // called.
            ViewModel.Startup.Execute().Subscribe();
        }

        private static void InitializeAppCenter() 
            => AppCenter.Start(
                $"android={Config.AppCenterAndroidForms};ios={Config.AppCenterIosForms}", 
                typeof(Analytics), 
                typeof(Crashes));

        public static IServiceProvider BootstrapDependencies(IServiceCollection serviceCollection)
        {
            var startup = new Startup();
            startup.ConfigureServices(serviceCollection);
            
            var serviceProvider = DependencyInjectionService.Initialize(serviceCollection);

            // Resolved only after the provider is built, so Initialize sees fully registered
            // services.
            serviceProvider
                .GetRequiredService<AuthenticationBehaviour>()
                .Initialize();

            return serviceProvider;
        }

        private static void GlobalExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            var exception = (Exception)args.ExceptionObject;
            Serilog.Log.Logger.Fatal(exception, exception.Message);
            if (args.IsTerminating)
            {
                // On a terminating crash, logs are flushed and the thread waits one second so the
                // fatal entry is written before the process exits.
                Serilog.Log.CloseAndFlush();
                System.Threading.Tasks.Task.Delay(1000).Wait();
            }
        }
    }
}
