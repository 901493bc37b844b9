/*
 * Registers an ITelemetryProcessorFactory singleton that passes the service provider and the
 * configure action to ConfigurableTelemetryProcessorFactory for processor type T, and returns the
 * collection for chaining.
 */
using System;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.DependencyInjection;
using DriverApp.Telemetry;
using Microsoft.ApplicationInsights.WorkerService;

namespace DriverApp.Extensions
{
    public static class TelemetryExtensions
    {
        public static IServiceCollection AddApplicationInsightsTelemetryProcessor<T>(this IServiceCollection services, Action<T> configure)
            where T : class, ITelemetryProcessor
        {
            // Each call adds another factory registration; an earlier one is never replaced.
            services.AddSingleton<ITelemetryProcessorFactory>(sp => 
                new ConfigurableTelemetryProcessorFactory<T>(sp, configure));
            return services;
        }
    }
}
