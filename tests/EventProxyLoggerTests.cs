/*
 * Checks that EventProxyLogger's info, audit and exception entries reach TraceLogger.log and
 * AuditLogger.log in the assembly's folder, as lines of level, logger name and entry. A fresh Guid
 * marks this run's lines, since the files are only appended to.
 */
using System.IO;
using VideoOS.EventProxy.Common;
using Xunit;

namespace VideoOS.Tests
{
    public class EventProxyLoggerTests
    {
        [Fact]
        public void Entries_ReachTheTraceAndAuditLogFiles()
        {
            string folder = Path.GetDirectoryName(typeof(EventProxyLogger).Assembly.Location);
            string marker = System.Guid.NewGuid().ToString();

            EventProxyLogger.LogInfo("Input {0} received", marker);
            EventProxyLogger.LogAudit("Audit " + marker);
            EventProxyLogger.LogException("Send failed " + marker, new IOException("refused"));
            EventProxyLogger.FlushLog();

            string trace = TestFiles.ReadShared(Path.Combine(folder, "TraceLogger.log"));
            Assert.Contains("INFO TraceLogger: Input " + marker + " received", trace);
            // An audit entry lands in the trace log at ERROR level as well as in the audit log,
            // while an exception entry lands at DEBUG with the exception's type and message.
            Assert.Contains("ERROR TraceLogger: Audit " + marker, trace);
            Assert.Contains("DEBUG TraceLogger: Send failed " + marker, trace);
            Assert.Contains("System.IO.IOException: refused", trace);
            Assert.Contains("ERROR AuditLogger: Audit " + marker, TestFiles.ReadShared(Path.Combine(folder, "AuditLogger.log")));
        }
    }
}
