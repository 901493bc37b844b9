/*
 * Adapts the three App Center Crashes report events to Rx observables. Each property builds a
 * fresh Observable.FromEvent sequence when read. Subscribing adds a handler to the static Crashes
 * event, and disposing the subscription removes it. The sender is dropped, so observers receive
 * only the event args.
 */
using System;
using System.Reactive.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Events
    {
        /// <summary>
        /// Two reads of this property give two independent observables, and each attaches its own
        /// handler to the event.
        /// </summary>
        public static IObservable<FailedToSendErrorReportEventArgs> CrashesFailedToSendErrorReport =>
            Observable.FromEvent<FailedToSendErrorReportEventHandler, FailedToSendErrorReportEventArgs>(
                handler => (sender, e) => handler(e),
                x => Crashes.FailedToSendErrorReport += x,
                x => Crashes.FailedToSendErrorReport -= x);

        public static IObservable<SendingErrorReportEventArgs> CrashesSendingErrorReport =>
            Observable.FromEvent<SendingErrorReportEventHandler, SendingErrorReportEventArgs>(
                handler => (sender, e) => handler(e),
                x => Crashes.SendingErrorReport += x,
                x => Crashes.SendingErrorReport -= x);

        public static IObservable<SentErrorReportEventArgs> CrashesSentErrorReport =>
            Observable.FromEvent<SentErrorReportEventHandler, SentErrorReportEventArgs>(
                handler => (sender, e) => handler(e),
                x => Crashes.SentErrorReport += x,
                x => Crashes.SentErrorReport -= x);
    }
}
