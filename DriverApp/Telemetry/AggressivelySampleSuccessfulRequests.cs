/*
 * Samples only successful request telemetry; failed requests, requests with unknown outcome, and
 * all other telemetry go straight to the next processor.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.DataContracts;

namespace DriverApp.Telemetry
{
	public sealed class AggressivelySampleSuccessfulRequests : ConditionalAdaptiveSamplingProcessorBase
	{
		public AggressivelySampleSuccessfulRequests(ITelemetryProcessor unsampledNext)
			: base(unsampledNext)
		{
		}

		protected override bool ShouldApplySampling(ITelemetry item) =>
			item is RequestTelemetry request && request.Success == true;
	}
}
