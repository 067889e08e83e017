/*
 * Holds one log event as kept in the in-memory log.
 */
using System;

namespace GaltaLix.Logging
{
    public class WpfLogItem
    {
        public DateTime Timestamp { get; set; }
        public NLog.LogLevel Severity { get; set; }
        public string Message { get; set; }
    }
}
