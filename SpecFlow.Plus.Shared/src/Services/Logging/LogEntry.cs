/*
 * Immutable record of one log call, holding its time, text and level, all set once in the
 * constructor.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Logging;

public class LogEntry
{
    public LogEntry(DateTime timestamp, string message, LogType type)
    {
        this.Timestamp = timestamp;
        this.Message = message;
        this.Type = type;
    }

    public DateTime Timestamp { get; }
    public string Message { get; }
    public LogType Type { get; }
}
