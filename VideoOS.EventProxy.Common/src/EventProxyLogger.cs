using System;
using System.Diagnostics;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.EventProxy.Common
{
    /// <summary>
    /// Handles logging for the Event Proxy
    /// </summary>
    public static class EventProxyLogger
    {
        /// <summary>
        /// Name of the trace logger
        /// </summary>
        private static readonly string _traceLoggerName = "TraceLogger";

        /// <summary>
        /// Name of the audit logger
        /// </summary>
        private static readonly string _auditLoggerName = "AuditLogger";

        /// <summary>
        /// Diagnostics log
        /// </summary>
        private static ILog _traceLogger = null;

        /// <summary>
        /// Audit log
        /// </summary>
        private static ILog _auditLogger = null;

        /// <summary>
        /// This is created on first use with the same unlocked null check as TraceLogger. Whatever
        /// LogManager returns, including null, is cached.
        /// </summary>
        private static ILog AuditLogger
        {
            get
            {
                if (_auditLogger == null)
                    _auditLogger = LogManager.GetLogger(_auditLoggerName);

                return _auditLogger;
            }
        }

        private static ILog TraceLogger
        {
            get
            {
                if (_traceLogger == null)
                {
                    _traceLogger = LogManager.GetLogger(_traceLoggerName);
                }

                return _traceLogger;
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entry">Text to be logged</param>
        public static void LogDebug(string entry)
        {
            // Every public log method swallows its own exceptions. That way a failing logger never
            // propagates into the service.
            try
            {
                TraceLogger.LogDebug(entry);
            }
            catch (Exception exc)
            {
                // On failure only the exception message goes to System.Diagnostics.Trace. The
                // entry that was being logged is dropped.
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entryFormat">Format of the text to be logged</param>
        /// <param name="args">Format arguments</param>
        public static void LogDebug(string entryFormat, params Object[] args)
        {
            try
            {
                // When args is empty, entryFormat still goes through the format overload. Braces
                // in the text may then be treated as placeholders by the logger.
                TraceLogger.LogDebug(entryFormat, args);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entry">Text to be logged</param>
        public static void LogInfo(string entry)
        {
            try
            {
                TraceLogger.LogInfo(entry);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entryFormat">Format of the text to be logged</param>
        /// <param name="args">Format arguments</param>
        public static void LogInfo(string entryFormat, params Object[] args)
        {
            try
            {
                TraceLogger.LogInfo(entryFormat, args);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entry">Text to be logged</param>
        public static void LogWarning(string entry)
        {
            try
            {
                TraceLogger.LogWarning(entry);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entryFormat">Format of the text to be logged</param>
        /// <param name="args">Format arguments</param>
        public static void LogWarning(string entryFormat, params Object[] args)
        {
            try
            {
                TraceLogger.LogWarning(entryFormat, args);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entry">Text to be logged</param>
        public static void LogError(string entry)
        {
            try
            {
                TraceLogger.LogError(entry);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll
        /// </summary>
        /// <param name="entryFormat">Format of the text to be logged</param>
        /// <param name="args">Format arguments</param>
        public static void LogError(string entryFormat, params Object[] args)
        {
            try
            {
                TraceLogger.LogError(entryFormat, args);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll and to the audit log
        /// </summary>
        /// <param name="entry">Text to be logged</param>
        public static void LogAudit(string entry)
        {
            try
            {
                // Audit entries are written at error level to both loggers. If the trace write
                // throws, the audit write is skipped.
                TraceLogger.LogError(entry);
                AuditLogger.LogError(entry);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log to logging dll and to the audit log
        /// </summary>
        /// <param name="entryFormat">Format of the text to be logged</param>
        /// <param name="args">Format arguments</param>
        public static void LogAudit(string entryFormat, params Object[] args)
        {
            try
            {
                // The order is the same as in the single-string overload: trace first, then audit.
                // A failure in the first call also skips the second.
                TraceLogger.LogError(entryFormat, args);
                AuditLogger.LogError(entryFormat, args);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log exception to logging dll
        /// </summary>
        /// <param name="sMsg">Text to be logged</param>
        /// <param name="ex">Exception</param>
        public static void LogException(string sMsg, Exception ex)
        {
            string sTxt = string.Empty;

            try
            {
                // A message that is null, empty or only whitespace is omitted, so the text starts
                // directly with the exception. Otherwise the message takes its own line above it.
                // For example, "Send failed" plus the exception gives "Send failed\r\n" followed
                // by ex.ToString().
                if (!string.IsNullOrEmpty(sMsg) && sMsg.Trim() != string.Empty)
                    sTxt = string.Format("{0}{1}", sMsg, Environment.NewLine);
                // A null ex throws here and is caught below. Nothing then reaches the trace log,
                // not even sMsg.
                sTxt += ex.ToString();

                // Exceptions are logged at debug level, not error. Whether they appear depends on
                // the trace logger's level.
                LogDebug(sTxt);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Log exception to logging dll
        /// </summary>
        /// <param name="ex">Exception</param>
        public static void LogException(Exception ex)
        {
            LogException(string.Empty, ex);
        }

        public static void FlushLog()
        {
            try
            {
                // If the trace flush throws, the audit logger is not flushed.
                TraceLogger.Flush();
                AuditLogger.Flush();
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// This call has no try/catch, unlike the other members. Any exception from LogManager
        /// reaches the caller. The cached loggers are also kept, not reset, after closing.
        /// </summary>
        public static void CloseAllLoggers()
        {
            LogManager.CloseAllLoggers();
        }

    }
}
