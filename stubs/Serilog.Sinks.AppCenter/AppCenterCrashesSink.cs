// Stand-in for Serilog.Sinks.AppCenter's crash sink: each event it receives is reported through Crashes.TrackError.
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Serilog.Core;
using Serilog.Events;

namespace Serilog.Sinks.AppCenter
{
    public class AppCenterCrashesSink : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            var properties = new Dictionary<string, string>
            {
                ["Message"] = message,
                ["Level"] = logEvent.Level.ToString()
            };

            foreach (var property in logEvent.Properties)
            {
                properties[property.Key] = property.Value is ScalarValue { Value: string text } ? text : property.Value.ToString();
            }

            Crashes.TrackError(logEvent.Exception ?? new Exception(message), properties);
        }
    }
}
