/*
 * Exposes the logging level switch's MinimumLevelChanged event as an observable. Events() wraps
 * the switch; subscribing attaches a handler, and disposing the subscription detaches it.
 */
using System;
using System.Reactive.Linq;
using Serilog.Events;

namespace Serilog.Core
{
    public static class EventExtensions
    {
        public static RxLoggingLevelSwitchEvents Events(this LoggingLevelSwitch item)
        {
            return new RxLoggingLevelSwitchEvents(item);
        }
    }

    public class RxLoggingLevelSwitchEvents
    {
        readonly LoggingLevelSwitch _data;

        public RxLoggingLevelSwitchEvents(LoggingLevelSwitch data)
        {
            _data = data;
        }

        /// <summary>
        /// Only the change arguments reach observers, because the adapter lambda drops the sender,
        /// which is the switch itself.
        /// </summary>
        public IObservable<LoggingLevelSwitchChangedEventArgs> MinimumLevelChanged => Observable.FromEvent<EventHandler<LoggingLevelSwitchChangedEventArgs>, LoggingLevelSwitchChangedEventArgs>(
            eventHandler => (sender, e) => eventHandler(e),
            x => _data.MinimumLevelChanged += x,
            x => _data.MinimumLevelChanged -= x);
    }
}
