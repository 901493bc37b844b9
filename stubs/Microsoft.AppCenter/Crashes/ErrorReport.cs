// Stand-in for Microsoft.AppCenter.Crashes' ErrorReport, ErrorAttachmentLog and the report event arguments.
using System;
using System.Text;

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
        /// <summary>
        /// Nothing in this stub sets Exception, so it always reads null; App Center's own
        /// ErrorReport fills it from the crash.
        /// </summary>
        public Exception Exception { get; }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(byte[] data, string fileName, string contentType)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public byte[] Data { get; }

        public string FileName { get; }

        public string ContentType { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
            => new ErrorAttachmentLog(Encoding.UTF8.GetBytes(text ?? string.Empty), fileName, "text/plain");

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType)
            => new ErrorAttachmentLog(data ?? Array.Empty<byte>(), fileName, contentType);
    }

    public class SendingErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
    }

    public class SentErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; set; }

        public object Exception { get; set; }
    }
}
