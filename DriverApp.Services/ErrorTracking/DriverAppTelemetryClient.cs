/*
 * Wraps the Application Insights TelemetryClient behind an interface, so callers can start and
 * stop operations and report exceptions without depending on the concrete client. Each method
 * forwards straight to the wrapped client. An operation begun with StartOperation is tracked when
 * its holder is passed to StopOperation.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;

namespace DriverApp.Services.ErrorTracking
{
    public interface IDriverAppTelemetryClient
    {
        /// <summary>
        /// T must have a parameterless constructor so the client can create the telemetry item and
        /// give it operationName.
        /// </summary>
        IOperationHolder<T> StartOperation<T>(string operationName) where T : OperationTelemetry, new();

        void StopOperation<T>(IOperationHolder<T> operation) where T : OperationTelemetry;

        void TrackException(Exception exception, IDictionary<string, string> properties = null);
    }

    public class DriverAppTelemetryClient : IDriverAppTelemetryClient
    {
        private readonly TelemetryClient _client;

        public DriverAppTelemetryClient(TelemetryClient client)
        {
            _client = client;
        }

        public IOperationHolder<T> StartOperation<T>(string operationName) where T : OperationTelemetry, new()
        {
            return _client.StartOperation<T>(operationName);
        }

        public void StopOperation<T>(IOperationHolder<T> operation) where T : OperationTelemetry
        {
            _client.StopOperation(operation);
        }

        public void TrackException(Exception exception, IDictionary<string, string> properties = null)
        {
            _client.TrackException(exception, properties);
        }
    }
}
