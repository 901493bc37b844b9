// Stand-in for Serilog.Sinks.AppCenter's WriteTo.AppCenterCrashes configuration method.
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Sinks.AppCenter;

namespace Serilog
{
    public static class LoggerConfigurationAppCenterExtensions
    {
        public static LoggerConfiguration AppCenterCrashes(this LoggerSinkConfiguration sinkConfiguration, LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
            => sinkConfiguration.Sink(new AppCenterCrashesSink(), restrictedToMinimumLevel);
    }
}
