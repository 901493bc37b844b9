/*
 * Builds one processor of type T for each pipeline link, with the container filling the other
 * constructor parameters and the next processor passed in explicitly.
 */
using System;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.WorkerService;
using Microsoft.Extensions.DependencyInjection;

namespace DriverApp.Telemetry
{
	// Resolves an ITelemetryProcessor with a constructor dependency and allows passing primitive values using the configure action.
	public class ConfigurableTelemetryProcessorFactory<T> : ITelemetryProcessorFactory
		where T : class, ITelemetryProcessor
	{
		private readonly IServiceProvider _serviceProvider;
		private readonly Action<T> _configure;

		public ConfigurableTelemetryProcessorFactory(IServiceProvider serviceProvider, Action<T> configure)
		{
			_serviceProvider = serviceProvider;
			_configure = configure;
		}

		public ITelemetryProcessor Create(ITelemetryProcessor next)
		{
			var instance = ActivatorUtilities.CreateInstance<T>(_serviceProvider, next);
			// Runs after construction so values such as sampling percentages can be set on the new
			// instance; a null action is skipped.
			_configure?.Invoke(instance);

			return instance;
		}
	}
}
