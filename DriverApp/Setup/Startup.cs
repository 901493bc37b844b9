/*
 * Registers the app's dependency-injection services in one pass, in an order the later steps
 * depend on. Telemetry and Serilog are built first from one shared file system service, and view
 * models, their views and the core services follow. Akavache is then started and ReactiveUI and
 * Splat are pointed at the same service collection, and the named and typed HTTP clients come
 * last. Several objects are created eagerly and registered as instances so that the container
 * hands out the very objects already used during setup.
 */
using System;
using System.Net.Http;
using Microsoft.ApplicationInsights.WorkerService;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Serilog;
using Acr.UserDialogs;
using Akavache;
using Akavache.Sqlite3;
using DriverApp.Services;
using DriverApp.Services.Api;
using DriverApp.Services.ErrorTracking;
using DriverApp.Services.Implementations;
using DriverApp.Services.Implementations.Wizard;
using DriverApp.Services.Interfaces;
using DriverApp.Services.Interfaces.Wizard;
using DriverApp.Settings;
using DriverApp.Extensions;
using DriverApp.ViewModels;
using DriverApp.ViewModels.AttachmentTab;
using DriverApp.ViewModels.Authentication;
using DriverApp.ViewModels.CheckListTab;
using DriverApp.ViewModels.CompletedAssignments;
using DriverApp.ViewModels.DamageTab;
using DriverApp.ViewModels.DriverTab;
using DriverApp.ViewModels.NightPlanning;
using DriverApp.ViewModels.Planning;
using DriverApp.ViewModels.PlanningActivityTab;
using DriverApp.ViewModels.PlanningDetailTabbedPage;
using DriverApp.ViewModels.VehicleTab;
using DriverApp.ViewModels.Wizard;
using DriverApp.Views;
using DriverApp.Views.ContentViews;
using DriverApp.Views.Popups;
using DriverApp.Views.WizardContentViews;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms;
using Microsoft.ApplicationInsights;
using Plugin.Media;
using Plugin.Media.Abstractions;
using ReactiveUI;
using Splat;
using Splat.Microsoft.Extensions.DependencyInjection;
using SQLitePCL;
using Xamarin.Essentials;
using Xamarin.Forms;
using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;

namespace DriverApp.Setup
{
    public class Startup
    {
        /// <summary>
        /// The same string names the client in AddHttpClient and in CreateClient further down; if
        /// the two differ, the factory returns an unconfigured client without the 300-second
        /// timeout.
        /// </summary>
        private const string FF_IMAGE_LOADING_HTTP_CLIENT = "FFImageLoading";

        /// <summary>
        /// 300 seconds, or five minutes, used by the file opener, API and image clients; the Google
        /// client sets no timeout and keeps HttpClient's default of 100 seconds.
        /// </summary>
        private static readonly TimeSpan _defaultHttpClientTimeout = TimeSpan.FromSeconds(300);

        public void ConfigureServices(IServiceCollection services)
        {
            // Created before the container exists so that the telemetry client, Serilog and the
            // IFileSystemService registration all share this one instance.
            var fileSystemService = new FileSystemService();

            var applicationInsightsConnectionString = Config.ApplicationInsightsConnectionString;

            // Built eagerly rather than resolved, because Serilog needs a telemetry client during
            // ConfigureServices, before any provider can be built.
            var telemetryClient = services.CreateTelemetryClient(
                connectionString: applicationInsightsConnectionString,
                fileSystemService: fileSystemService
            );

            services.AddApplicationInsightsTelemetryWorkerService(config =>
            {
                config.ConnectionString = applicationInsightsConnectionString;
            });

            // Added after the Application Insights registration, so resolving a single
            // TelemetryClient returns this prebuilt instance, the same one Serilog was given.
            services.AddSingleton(typeof(TelemetryClient), telemetryClient);

            services.AddSingleton<IDriverAppTelemetryClient, DriverAppTelemetryClient>();

            // Called before anything else is registered, so logging is set up ahead of the rest of
            // the services.
            services.InitializeSeriLog(fileSystemService, telemetryClient);


            // views
            services.AddTransient<ActivityViewModel>();
            // View models are transient, so each resolution yields a fresh instance and no state
            // carries over from one page visit to the next.
            services.AddTransient<AppViewModel>();
            services.AddTransient<AttachmentViewModel>();
            services.AddTransient<BreakdownAssistanceResultQuestionViewModel>();
            services.AddTransient<CauseAndSolutionQuestionViewModel>();
            services.AddTransient<CauseQuestionViewModel>();
            services.AddTransient<CheckListEditViewModel>();
            services.AddTransient<CheckListViewModel>();
            services.AddTransient<CompleteActivityViewModel>();
            services.AddTransient<DamageCanvasPopupViewModel>();
            services.AddTransient<DamageViewModel>();
            services.AddTransient<LocationEditDialogViewModel>();
            services.AddTransient<DriverEditViewModel>();
            services.AddTransient<DriverViewModel>();
            services.AddTransient<IMLicensePlatesQuestionViewModel>();
            services.AddTransient<IMReportSituationQuestionViewModel>();
            services.AddTransient<LocationSearchDialogViewModel>();
            services.AddTransient<LoginViewModel>();
            services.AddTransient<MainViewModel>();
            services.AddTransient<MultilineDialogViewModel>();
            services.AddTransient<NightPlanningAssignDialogViewModel>();
            services.AddTransient<NightPlanningCreateOrderDialogViewModel>();
            services.AddTransient<NightPlanningListItemViewModel>();
            services.AddTransient<NightPlanningViewModel>();
            services.AddTransient<CommentsQuestionViewModel>();
            services.AddTransient<PlanningDetailViewModel>();
            services.AddTransient<PlanningIMDetailViewModel>();
            services.AddTransient<PlanningViewModel>();
            services.AddTransient<SalvageQuestionViewModel>();
            services.AddTransient<SelectDepotQuestionViewModel>();
            services.AddTransient<SettingsViewModel>();
            services.AddTransient<SignerDialogViewModel>();
            services.AddTransient<SignaturePopupViewModel>();
            services.AddTransient<UnloadLocationQuestionViewModel>();
            services.AddTransient<VehicleEditViewModel>();
            services.AddTransient<VehicleViewModel>();
            services.AddTransient<CompletedAssignmentsViewModel>();

            // These IViewFor mappings let ReactiveUI's view locator find the page or content view
            // for a given view model type; each resolution builds a new view.
            services.AddTransient<IViewFor<AttachmentViewModel>, AttachmentPage>();
            services.AddTransient<IViewFor<ActivityViewModel>, ActivityPage>();
            services.AddTransient<IViewFor<BreakdownAssistanceResultQuestionViewModel>, BreakdownAssistanceResultQuestionContentView>();
            services.AddTransient<IViewFor<CauseAndSolutionQuestionViewModel>, CauseAndSolutionsQuestionContentView>();
            services.AddTransient<IViewFor<CauseQuestionViewModel>, CauseQuestionContentView>();
            services.AddTransient<IViewFor<CheckListEditViewModel>, CheckListEditPage>();
            services.AddTransient<IViewFor<CheckListViewModel>, CheckListPage>();
            services.AddTransient<IViewFor<CompleteActivityViewModel>, CompleteActivityPage>();
            services.AddTransient<IViewFor<DamageCanvasPopupViewModel>, DamageCanvasPopupPage>();
            services.AddTransient<IViewFor<DamageViewModel>, DamagePage>();
            services.AddTransient<IViewFor<LocationEditDialogViewModel>, LocationEditDialogPage>();
            services.AddTransient<IViewFor<DriverEditViewModel>, DriverEditPage>();
            services.AddTransient<IViewFor<DriverViewModel>, DriverPage>();
            services.AddTransient<IViewFor<IMLicensePlatesQuestionViewModel>, IMLicensePlatesQuestionContentView>();
            services.AddTransient<IViewFor<IMReportSituationQuestionViewModel>, IMReportSituationQuestionContentView>();
            services.AddTransient<IViewFor<LocationSearchDialogViewModel>, LocationSearchDialogPage>();
            services.AddTransient<IViewFor<LocationViewModel>, LocationView>();
            services.AddTransient<IViewFor<LoginViewModel>, LoginPage>();
            services.AddTransient<IViewFor<MainViewModel>, MainPage>();
            services.AddTransient<IViewFor<MultilineDialogViewModel>, MultilineDialogPage>();
            services.AddTransient<IViewFor<NightPlanningAssignDialogViewModel>, NightPlanningAssignDialogPage>();
            services.AddTransient<IViewFor<NightPlanningCreateOrderDialogViewModel>, NightPlanningCreateOrderDialogPage>();
            services.AddTransient<IViewFor<NightPlanningViewModel>, NightPlanningPage>();
            services.AddTransient<IViewFor<CommentsQuestionViewModel>, CommentsQuestionContentView>();
            services.AddTransient<IViewFor<PlanningDetailViewModel>, PlanningDetailPage>();
            services.AddTransient<IViewFor<PlanningIMDetailViewModel>, PlanningIMDetailPage>();
            services.AddTransient<IViewFor<PlanningViewModel>, PlanningPage>();
            services.AddTransient<IViewFor<SettingsViewModel>, SettingsPage>();
            services.AddTransient<IViewFor<SalvageQuestionViewModel>, SalvageQuestionContentView>();
            services.AddTransient<IViewFor<SelectDepotQuestionViewModel>, SelectDepotQuestionContentView>();
            services.AddTransient<IViewFor<SignaturePopupViewModel>, SignaturePopupPage>();
            services.AddTransient<IViewFor<SignerDialogViewModel>, SignerDialogPage>();
            services.AddTransient<IViewFor<UnloadLocationQuestionViewModel>, UnloadLocationQuestionContentView>();
            services.AddTransient<IViewFor<VehicleEditViewModel>, VehicleEditPage>();
            services.AddTransient<IViewFor<VehicleViewModel>, VehiclePage>();
            services.AddTransient<IViewFor<CompletedAssignmentsViewModel>, CompletedAssignmentsPage>();
            // Registered under its own type rather than IViewFor, so it is resolved directly, not
            // through the view locator.
            services.AddTransient<MultiLinePromptPopup>();

            services.AddDriverAppServices();

            // Akavache needs the application name and the SQLite native initializer before any
            // cache is touched, so this must run before the cache properties are read below.
            Akavache.Sqlite3.Registrations.Start("DriverApp", () => Batteries_V2.Init()); // prise ici: https://github.com/reactiveui/Akavache/issues/544
            // Both caches are read once here and registered as singletons below under IBlobCache
            // and ISecureBlobCache, so every consumer shares these same instances.
            var blobCache = BlobCache.LocalMachine;
            var secureBlobCache = BlobCache.Secure;

            //add ServiceProvider to readonlyDependencyResolver
            services.UseMicrosoftDependencyResolver();
            // After UseMicrosoftDependencyResolver, the mutable locator writes into this service
            // collection, so the Splat and ReactiveUI defaults added next end up in the container;
            // calling these first would put them in a different resolver.
            var mutableDependencyResolver = Splat.Locator.CurrentMutable;
            Splat.ServiceLocationInitialization.InitializeSplat(mutableDependencyResolver);

            // Limits ReactiveUI's platform registrations to the Xamarin.Forms namespace before
            // InitializeReactiveUI adds them.
            PlatformRegistrationManager.SetRegistrationNamespaces(RegistrationNamespace.XamForms);
            mutableDependencyResolver.InitializeReactiveUI(RegistrationNamespace.XamForms);

            // ReactiveUI asks every registered activation fetcher for its affinity to a view and
            // uses the highest, so this registration sits alongside the defaults added above
            // rather than replacing them.
            services.AddSingleton<IActivationForViewFetcher, Services.Implementations.ViewLifecycleActivationForViewFetcher>();

            services.AddSingleton(blobCache);
            services.AddSingleton(secureBlobCache);

            // Servives

            services.AddSingleton<IGeofencingService, GeofencingService>();
            services.AddSingleton<IGpsLocationService, GpsLocationService>();
            services.AddSingleton<IPermissionService, PermissionService>();
            services.AddSingleton<IBackgroundLocationPermissionService, BackgroundLocationPermissionService>();
            services.AddSingleton<IChecklistItemsValidator, ChecklistItemsValidator>();
            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            // A factory is used because the navigation source is passed as a delegate: MainPage is
            // looked up on each call, so it need not exist when the service is built and may be
            // swapped later. IViewLocator comes from the ReactiveUI registrations above.
            services.AddSingleton<INavigationService>(serviceProvider
                => new NavigationService(
                    serviceProvider.GetRequiredService<IViewLocator>(),
                    () => Application.Current.MainPage.Navigation,
                    serviceProvider));
            services.AddSingleton<ISignatureValidator, SignatureValidator>();
            services.AddSingleton<IDamageValidator, DamageValidator>();
            services.AddSingleton<IWizardFactory, WizardFactory>();
            services.AddSingleton<IWizardPageFactory, WizardPageFactory>();
            services.AddSingleton<IWizard, Services.Implementations.Wizard.Wizard>();
            services.AddSingleton<ICauseHelperService, CauseHelperService>();
            services.AddSingleton<AuthenticationBehaviour>();
            // Plugin singletons such as this one are wrapped in factories so their static instance
            // is read when first resolved, not while services are being registered.
            services.AddSingleton<IUserDialogs>(_ => UserDialogs.Instance);
            services.AddSingleton<IGeolocator>(_ => CrossGeolocator.Current);
            services.AddSingleton<ISettingsService, SettingsService>();
            services.AddSingleton<IMapService, MapService>();
            services.AddSingleton<ILauncherService, LauncherService>();
            services.AddSingleton<IMapOpenerService, MapOpenerService>();
            services.AddSingleton<IDevicePlatformChecker, DevicePlatformChecker>();
            services.AddSingleton<IImageService>(_ => ImageService.Instance);
            services.AddSingleton<IShareService, ShareService>();
            // Registers the instance made at the top of the method, so resolving
            // IFileSystemService returns the object that telemetry and Serilog already use.
            services.AddSingleton<IFileSystemService>(fileSystemService);
            services.AddSingleton<IPhoneLauncherService, PhoneLauncherService>();
            services.AddSingleton<IMedia>(_ => CrossMedia.Current);
            services.AddSingleton<INotificationActionHandlerService, NotificationActionHandlerService>();
            services.AddSingleton<IBackgroundLocationPermissionService, BackgroundLocationPermissionService>();
            services.AddSingleton<IMainThreadService, MainThreadService>();
            services.AddSingleton<IChecklistPhotoService, ChecklistPhotoService>();
            services.AddSingleton<ICommandCreator, CommandCreator>();
            services.AddSingleton<IPromptService, PromptService>();
            // One object is registered under both interfaces so they resolve to the same instance
            // and share its state; registering the type twice would yield two separate objects.
            var notificationEvents = new NotificationEvents();
            services.AddSingleton<INotificationEvents>(notificationEvents);
            services.AddSingleton<INotificationNotifier>(notificationEvents);

            // TryAddSingleton keeps any IFileOpenerService already in the collection and adds this
            // default only when none exists.
            services.TryAddSingleton<IFileOpenerService, DefaultFileOpenerService>();
            // The client is named after the class name string, so any CreateClient call for it
            // must pass that same string.
            services.AddHttpClient(nameof(DefaultFileOpenerService), client => client.Timeout = _defaultHttpClientTimeout)
                    .AddDefaultMessageHandlers();

            // API Client
            services.AddHttpClient<ApiClientOptions>(options =>
            {
                // The lambda parameter is the HttpClient given to the ApiClientOptions typed
                // client; the Uri is built when a client is created, so a malformed ApiBaseUrl
                // throws at that point, not at startup.
                options.BaseAddress = new Uri(Config.ApiBaseUrl);
                options.Timeout = _defaultHttpClientTimeout;
            }).AddDefaultMessageHandlers();

            // This named client gets a base address but no timeout, so requests through it use
            // HttpClient's 100-second default.
            services.AddHttpClient(ServiceCollectionExtensions.GoogleApiHttpClient, client => client.BaseAddress = new Uri(Config.GoogleMapsApiBaseUrl))
                    .AddDefaultMessageHandlers();

            // Image loading
            services.AddHttpClient(FF_IMAGE_LOADING_HTTP_CLIENT, client => client.Timeout = _defaultHttpClientTimeout)
                    .AddDefaultMessageHandlers();
            // The factory runs on first resolution, when IHttpClientFactory is available. The
            // header and read timeouts of 300 seconds match the client's five-minute timeout, so
            // neither limit ends a transfer well before the other.
            services.AddSingleton(serviceProvider => new Configuration
            {
                // We need to define a specific HttpClient object to be able to configure the timeouts.
                HttpClient = serviceProvider.GetRequiredService<IHttpClientFactory>().CreateClient(FF_IMAGE_LOADING_HTTP_CLIENT),
                HttpHeadersTimeout = 300,
                HttpReadTimeout = 300,
            });
        }

    }
}
