/*
 * Splits telemetry between two paths. Items the subclass selects pass through an owned adaptive
 * sampling processor, and all others go to the next processor unsampled. The sampler forwards to
 * that same next processor, so both paths end in one place. The percentage properties and Dispose
 * act on the owned sampler.
 */
using System;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;

namespace DriverApp.Telemetry
{
	public abstract class ConditionalAdaptiveSamplingProcessorBase : ITelemetryProcessor, IDisposable
	{
		private readonly ITelemetryProcessor _unsampledNext;
		private readonly AdaptiveSamplingTelemetryProcessor _samplingProcessor;

		protected abstract bool ShouldApplySampling(ITelemetry item);

		private ITelemetryProcessor SampledNext { get; set; }

		protected ConditionalAdaptiveSamplingProcessorBase(ITelemetryProcessor unsampledNext)
		{
			_unsampledNext = unsampledNext;
			SampledNext = _samplingProcessor = new AdaptiveSamplingTelemetryProcessor(unsampledNext);
		}

		/// <summary>
		/// This only redirects where sampled items go; the percentage properties and Dispose still
		/// use the original sampling processor.
		/// </summary>
		public void ReplaceSamplingProcessorForTest(ITelemetryProcessor replacement) => SampledNext = replacement;

		public double InitialSamplingPercentage
		{
			get => _samplingProcessor.InitialSamplingPercentage;
			set => _samplingProcessor.InitialSamplingPercentage = value;
		}

		public double MinSamplingPercentage
		{
			get => _samplingProcessor.MinSamplingPercentage;
			set => _samplingProcessor.MinSamplingPercentage = value;
		}

		public double MaxSamplingPercentage
		{
			get => _samplingProcessor.MaxSamplingPercentage;
			set => _samplingProcessor.MaxSamplingPercentage = value;
		}

		public void Dispose() => _samplingProcessor.Dispose();

		public void Process(ITelemetry item)
		{
			if (ShouldApplySampling(item))
				SampledNext.Process(item);
			else
				_unsampledNext.Process(item);
		}
	}
}
