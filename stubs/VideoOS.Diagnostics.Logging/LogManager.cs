// Stand-in for the maker's logging library VideoOS.Diagnostics.Logging, which no registry serves.
// It holds only what EventProxyLogger calls: each logger appends its entries, with time, level and
// the logger's name, to a text file named after the logger (TraceLogger.log, AuditLogger.log) in
// the program's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VideoOS.Diagnostics.Logging
{
    /// <summary>
    /// A named logger.
    /// </summary>
    public interface ILog
    {
        void LogDebug(string entry);
        void LogDebug(string entryFormat, params object[] args);
        void LogInfo(string entry);
        void LogInfo(string entryFormat, params object[] args);
        void LogWarning(string entry);
        void LogWarning(string entryFormat, params object[] args);
        void LogError(string entry);
        void LogError(string entryFormat, params object[] args);
        void Flush();
    }

    /// <summary>
    /// Hands out one logger per name and closes them all.
    /// </summary>
    public static class LogManager
    {
        private static readonly Dictionary<string, FileLog> _loggers = new Dictionary<string, FileLog>();

        public static ILog GetLogger(string name)
        {
            lock (_loggers)
            {
                FileLog log;
                if (!_loggers.TryGetValue(name, out log))
                {
                    string folder = Path.GetDirectoryName(typeof(LogManager).Assembly.Location);
                    log = new FileLog(name, Path.Combine(folder, name + ".log"));
                    _loggers.Add(name, log);
                }
                return log;
            }
        }

        public static void CloseAllLoggers()
        {
            lock (_loggers)
            {
                foreach (FileLog log in _loggers.Values)
                    log.Close();
            }
        }
    }

    /// <summary>
    /// Appends entries to one file. The file is opened on the first entry after creation or Close.
    /// </summary>
    internal class FileLog : ILog
    {
        private readonly string _name;
        private readonly string _path;
        private StreamWriter _writer;

        public FileLog(string name, string path)
        {
            _name = name;
            _path = path;
        }

        public void LogDebug(string entry) { Write("DEBUG", entry); }
        public void LogDebug(string entryFormat, params object[] args) { Write("DEBUG", string.Format(entryFormat, args)); }
        public void LogInfo(string entry) { Write("INFO", entry); }
        public void LogInfo(string entryFormat, params object[] args) { Write("INFO", string.Format(entryFormat, args)); }
        public void LogWarning(string entry) { Write("WARNING", entry); }
        public void LogWarning(string entryFormat, params object[] args) { Write("WARNING", string.Format(entryFormat, args)); }
        public void LogError(string entry) { Write("ERROR", entry); }
        public void LogError(string entryFormat, params object[] args) { Write("ERROR", string.Format(entryFormat, args)); }

        private void Write(string level, string entry)
        {
            lock (this)
            {
                if (_writer == null)
                {
                    FileStream stream = new FileStream(_path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    _writer = new StreamWriter(stream, Encoding.UTF8);
                    _writer.AutoFlush = true;
                }
                _writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level, _name, entry);
            }
        }

        public void Flush()
        {
            lock (this)
            {
                if (_writer != null)
                    _writer.Flush();
            }
        }

        public void Close()
        {
            lock (this)
            {
                if (_writer != null)
                    _writer.Dispose();
                _writer = null;
            }
        }
    }
}
