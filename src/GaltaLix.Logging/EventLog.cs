/*
 * Configures NLog for the whole process and passes leveled messages to it. Initialize builds a
 * configuration with a trace file written asynchronously under a Logs folder and, when asked, an
 * asynchronous copy to one shared in-memory target, then installs it through InitializeConfig. The
 * memory target is a static field, so MemoryLog returns the same collection across repeated
 * initializations. That collection only fills while an installed configuration includes the
 * target. Every Log method goes through one logger named after this class, and the rules' wildcard
 * pattern matches it.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace GaltaLix.Logging
{
    public static class EventLog
    {
        /// <summary>
        /// Stays empty unless a configuration built with updateMemoryLog set to true has been
        /// installed.
        /// </summary>
        public static ObservableCollection<WpfLogItem> MemoryLog
        {
            get { return _MemoryTarget.MemoryItems; }
        }

        private static readonly Logger EventLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by every call to Initialize; keeps at most 5000 entries and drops those older
        /// than 24 hours.
        /// </summary>
        private static readonly WpfNlogTarget _MemoryTarget = new WpfNlogTarget { Layout = "${message}", MaxAge = new TimeSpan(24, 0, 0), MaxItems = 5000};

        public static void Initialize()
        {
            Initialize(false);   
        }

        public static void Initialize(bool updateMemoryLog)
        {
            var logDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "RENVAREL", "Logs");
            Initialize(logDir, updateMemoryLog);
        }

        public static void Initialize(string logDir, bool updateMemoryLog)
        {
            var config = new LoggingConfiguration();
            // The doubled braces leave a literal ${date...} for NLog to render each time the
            // header is written, while the version is filled in here once.
            var header = $"\r\n\r\nEvent Log initialized ${{date:format=MM/dd/yyyy HH\\:mm\\:ss}}\r\nVersion: {Assembly.GetExecutingAssembly().GetName().Version}\r\n-------------------------------------------------------------------------------";

            // Each session's header opens with two blank lines, which separates it from earlier
            // content in the same file.
            var target = new FileTarget
            {
                Header = header,
                Layout = "${longdate}\t${level}\t${message}\r\n",
                FileName = logDir + "/TraceLog.txt",
                ArchiveFileName = logDir + "/TraceLog.{#}.txt",
                MaxArchiveFiles = 1000,
                ArchiveAboveSize = 1024*1024,
                KeepFileOpen = false,
                Encoding = Encoding.Unicode
            };
            // The wrapper queues events so callers do not wait on file writes.
            var asyncTarget = new AsyncTargetWrapper(target);

            AsyncTargetWrapper asyncTarget2 = null;
            if (updateMemoryLog)
            {
                asyncTarget2 = new AsyncTargetWrapper(_MemoryTarget);
            }

            config.AddTarget("TraceEventLog", asyncTarget);
            if(updateMemoryLog) config.AddTarget("WpfTarget", asyncTarget2);

            // Trace is the lowest level, so the file receives every message; the memory rule below
            // starts at Debug, so Trace messages never reach it.
            config.LoggingRules.Add(new LoggingRule("*", NLog.LogLevel.Trace, asyncTarget));
            if (updateMemoryLog)
            {
                config.LoggingRules.Add(new LoggingRule("*", NLog.LogLevel.Debug, asyncTarget2));
            }

            InitializeConfig(config);
        }

        public static void InitializeConfig(LoggingConfiguration config)
        {
            // Assigning replaces the active configuration and closes the old one's targets, which
            // is why the memory target restarts its cleanup thread when it is initialized again.
            LogManager.Configuration = config;
        }

        public static void LogTrace(string message, params object[] args)
        {
            // Args fill the message's placeholders when NLog renders it.
            EventLogger.Trace(message, args);
        }

        public static void LogDebug(string message, params object[] args)
        {
            EventLogger.Debug(message, args);
        }

        public static void LogInfo(string message, params object[] args)
        {
            EventLogger.Info(message, args);
        }

        public static void LogWarn(string message, params object[] args)
        {
            EventLogger.Warn(message, args);
        }

        public static void LogError(string message, params object[] args)
        {
            EventLogger.Error(message, args);
        }

        public static void LogFatal(string message, params object[] args)
        {
            EventLogger.Fatal(message, args);
        }
    }
}
