/*
 * Disposable logger that takes plain messages or log entries with a thread name, with explicit
 * flushing.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Logging
{
    public interface ITestLogger : IDisposable
    {
        void Log(string message);
        void Log(LogEntry logEntry, string threadName);
        void Flush();
    }
}
