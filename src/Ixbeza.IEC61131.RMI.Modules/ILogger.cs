/*
 * Declares a log lifecycle: SetupLog returns a ulong, and the start, stop, save, delete and
 * event-handler members take that kind of value as logID.
 */
using Ixbeza.IEC61131.RMI.Util;



namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ILogger
    {
        ulong SetupLog(LogInfo logInfo, LogItem[] logItem);

        void StartLogging(ulong logID);

        void StopLogging(ulong logID);

        void SaveLog(ulong logID, string logFile);

        void DeleteLog(ulong logID);

        void AddLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, ulong logID);

        void RemoveLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, ulong logID);
    }
}
