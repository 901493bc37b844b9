// Stand-in for Microsoft.AppCenter.Crashes' Crashes: tracked errors are recorded in TrackedErrors, nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public delegate void SendingErrorReportEventHandler(object sender, SendingErrorReportEventArgs e);

    public delegate void SentErrorReportEventHandler(object sender, SentErrorReportEventArgs e);

    public delegate void FailedToSendErrorReportEventHandler(object sender, FailedToSendErrorReportEventArgs e);

    public class TrackedError
    {
        public TrackedError(Exception exception, IDictionary<string, string> properties, IReadOnlyList<ErrorAttachmentLog> attachments)
        {
            Exception = exception;
            Properties = properties;
            Attachments = attachments;
        }

        public Exception Exception { get; }

        public IDictionary<string, string> Properties { get; }

        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; }
    }

    public static class Crashes
    {
        /// <summary>
        /// Stored but never invoked in this stub, whereas the real SDK calls it to collect
        /// attachments for a crash report.
        /// </summary>
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static List<TrackedError> TrackedErrors { get; } = new List<TrackedError>();

        /// <summary>
        /// Handlers are discarded, so no subscriber ever runs here, unlike the real SDK, which
        /// raises this event before sending each report.
        /// </summary>
        public static event SendingErrorReportEventHandler SendingErrorReport { add { } remove { } }

        public static event SentErrorReportEventHandler SentErrorReport { add { } remove { } }

        public static event FailedToSendErrorReportEventHandler FailedToSendErrorReport { add { } remove { } }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            var copy = properties == null ? null : new Dictionary<string, string>(properties);
            lock (TrackedErrors)
            {
                TrackedErrors.Add(new TrackedError(exception, copy, attachments ?? Array.Empty<ErrorAttachmentLog>()));
            }
        }
    }
}
