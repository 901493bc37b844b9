/*
 * Sets up telemetry and logging at startup. CreateTelemetryClient builds an Application Insights
 * client with on-disk buffering, a sampling processor and device context. InitializeSeriLog then
 * uses that client as one of several Serilog sinks and plugs Serilog into
 * Microsoft.Extensions.Logging, so it must run second. Both register services in the given
 * collection and write under the file system service's cache directory.
 */
using System;
using System.IO;
using Xamarin.Essentials;
using Serilog;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AppCenter.Crashes;
using DriverApp.Services.Interfaces;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;
using DriverApp.Telemetry;
using DriverApp.Setup;

namespace DriverApp.Extensions
{
    public static class LoggingExtensions
    {
        public static TelemetryClient CreateTelemetryClient(this IServiceCollection services, string connectionString, IFileSystemService fileSystemService)
        {
            // CreateDirectory does nothing if the folder already exists, so repeated starts are
            // harmless; the channel keeps unsent telemetry in this folder.
            string storageFolder = Path.Combine(fileSystemService.CacheDirectory, "applicationinsights");
            Directory.CreateDirectory(storageFolder);
            var channel = new ServerTelemetryChannel
            {
                StorageFolder = storageFolder
            };

            // The same channel instance is registered as a singleton, so anything that resolves
            // ITelemetryChannel shares this client's channel.
            services.AddSingleton<Microsoft.ApplicationInsights.Channel.ITelemetryChannel>(channel);

            var configuration = new TelemetryConfiguration {
                ConnectionString = connectionString,
                TelemetryInitializers = { new UserTelemetryInitializer() },
                TelemetryChannel = channel
            };

            // The chain is built once here: AggressivelySampleSuccessfulRequests wraps the next
            // processor and receives its percentages from ConfigureSampling before any telemetry
            // flows.
            configuration.TelemetryProcessorChainBuilder
                .Use(next =>
                {
                    var sampling = new AggressivelySampleSuccessfulRequests(next);
                    ConfigureSampling(sampling);
                    return sampling;
                })
                .Build();

            var client = new TelemetryClient(configuration);

            // These device fields are stamped on the client context, so every item sent through
            // this client carries them. Device.Id holds the device's user-visible name.
            client.Context.Device.Model = DeviceInfo.Model;
            client.Context.Device.OemName = DeviceInfo.Manufacturer;
            client.Context.Device.OperatingSystem = $"{DeviceInfo.Platform} {DeviceInfo.VersionString}";
            client.Context.Device.Type = DeviceInfo.Idiom.ToString();
            client.Context.Device.Id = DeviceInfo.Name;
            client.Context.GlobalProperties.Add("AppVersion", VersionTracking.CurrentVersion);
            // The API version is a fixed number sent as the string 20231120, and the same number
            // is logged again in InitializeSeriLog.
            client.Context.GlobalProperties.Add("ApiVersion", 20231120.ToString());
            // This is a second, separate registration of the same processor type with identical
            // percentages, made through a factory in the service container; it is not the instance
            // in this client's chain.
            services.AddApplicationInsightsTelemetryProcessor<AggressivelySampleSuccessfulRequests>(ConfigureSampling);
            return client;
        }

        /// <summary>
        /// Sampling starts at 1.0 percent and is bounded between 0.1 and 10.0 percent.
        /// </summary>
        private static void ConfigureSampling(AggressivelySampleSuccessfulRequests x)
        {
            x.InitialSamplingPercentage = 1.0;
            x.MinSamplingPercentage = 0.1;
            x.MaxSamplingPercentage = 10.0;
        }

        public static void InitializeSeriLog(this IServiceCollection services, IFileSystemService fileSystemService, TelemetryClient telemetryClient)
        {
            var logDir = Path.Combine(fileSystemService.CacheDirectory, "logs");
            Directory.CreateDirectory(logDir);

            var path = Path.Combine(logDir, "ao.log");

            // Serilog's default Log.Logger is a silent logger rather than a Serilog.Core.Logger,
            // so this block runs only on the first call. A later call keeps the existing logger
            // and its sinks, including the telemetry client passed the first time.
            if (!(Log.Logger is Serilog.Core.Logger))
            {
                // Each sink has its own floor: AppCenter crashes from Error, Application Insights
                // from Information, debug output from Verbose and the file from Debug. All of them
                // sit under a global minimum of Debug, so Verbose events reach no sink.
                Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .MinimumLevel.Debug()
                .WriteTo.AppCenterCrashes(restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Error)
                .WriteTo.ApplicationInsights(telemetryClient, Serilog.TelemetryConverter.Events, restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Information)
                .WriteTo.Debug(Serilog.Events.LogEventLevel.Verbose, outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                .WriteTo.Async(x =>
                {
                    // The file rolls at 500,000 bytes and keeps 3 files, so about 1.5 MB of logs
                    // at most stay on disk. The async wrapper buffers up to 10000 events and,
                    // because blocking is off, drops events when that buffer is full.
                    x.File(
                        path, 
                        Serilog.Events.LogEventLevel.Debug, 
                        "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                        fileSizeLimitBytes: 500_000,
                        retainedFileCountLimit: 3,
                        rollOnFileSizeLimit: true
                    );

                }, 10000, false)
              .CreateLogger();

                Log.Logger.Information("Logging Initialized.");
            }
            
            Log.Logger.Information("App starting.");

            Log.Logger.Debug($"Model: {DeviceInfo.Model}");
            Log.Logger.Debug($"Manufacturer: {DeviceInfo.Manufacturer}");
            Log.Logger.Debug($"Name: {DeviceInfo.Name}");
            Log.Logger.Debug($"Version: {DeviceInfo.VersionString}");

            Log.Logger.Debug($"Platform: {DeviceInfo.Platform}");
            Log.Logger.Debug($"Idiom: {DeviceInfo.Idiom}");
            Log.Logger.Debug($"DeviceType: {DeviceInfo.DeviceType}");
            Log.Logger.Debug($"AppVersion: {VersionTracking.CurrentVersion}");
            Log.Logger.Debug($"Latest ApiVersion: {20231120}");

            // AppCenter crash reports attach log files from the same directory the file sink
            // writes to.
            Crashes.GetErrorAttachments = _ => LogFileErrorAttachmentProvider.AttachErrorLogFiles(logDir);

            // Serilog is added with dispose set to false, so disposing the logging provider leaves
            // Log.Logger usable; a debug provider is added alongside it.
            services.AddLogging(x =>
            {
                x.AddSerilog(Log.Logger, false);
                x.AddDebug();
                x.SetMinimumLevel(LogLevel.Debug);
            });
            
        }
    }
}
