/*
 * Reads every .log file in a directory, newest write first, into App Center crash text attachments
 * named after each file. A missing directory gives no attachments.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AppCenter.Crashes;

namespace DriverApp.Extensions
{
    public static class LogFileErrorAttachmentProvider
    {
        public static IEnumerable<ErrorAttachmentLog> AttachErrorLogFiles(string logDirectory)
        {
            if (!Directory.Exists(logDirectory))
            {
                return Enumerable.Empty<ErrorAttachmentLog>();
            }

            // ToList reads all files at this call rather than when the result is enumerated, so
            // the attachments hold the content as it was then.
            return new DirectoryInfo(logDirectory)
                .GetFiles("*.log")
                .OrderByDescending(x => x.LastWriteTimeUtc)
                .Select(x => ErrorAttachmentLog.AttachmentWithText(ReadSharedFile(x.FullName), x.Name))
                .ToList();
        }

        /// <summary>
        /// The read-only open shares ReadWrite and Delete, so it succeeds while another handle is
        /// writing to or deleting the file.
        /// </summary>
        private static string ReadSharedFile(string path)
        {
            // The logger keeps the current file open for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
