/*
 * Base for test loggers. A subclass supplies LogInternal to write one finished line, while this
 * class formats messages and entries into lines and throws ObjectDisposedException once disposed.
 */
using System;

namespace SpecFlow.Plus.Shared.Services.Logging;

public abstract class TestLogger : ITestLogger, IDisposable
{
    private readonly ITimeService _timeService;

    protected TestLogger(ITimeService timeService)
    {
        _timeService = timeService;
    }

    private bool _isDisposed;

    public abstract void LogInternal(string message);

    #region Implementation of ITestLogger

    public void Log(string message)
    {
        if (_isDisposed)
            throw new ObjectDisposedException("this", "The object has been disposed. Log-Message: " + message);

        // The current time in round-trip "O" format, then a colon, then the message.
        LogInternal(string.Format("{0:O}:{1}", _timeService.GetNow(), message));
    }

    public virtual void Log(LogEntry logEntry, string threadName)
    {
        if (_isDisposed)
            throw new ObjectDisposedException("this", "The object has been disposed. Log-Message: " + logEntry.Message);

        // One line of four semicolon-separated fields: the entry's timestamp in round-trip format,
        // the thread name, the level name and the message. A message that itself contains
        // semicolons adds extra fields.
        LogInternal(string.Format("{0:O};{1};{2};{3}", logEntry.Timestamp, threadName, logEntry.Type, logEntry.Message));
    }

    public virtual void Flush()
    {
        if (_isDisposed)
            throw new ObjectDisposedException("this", "The object has been disposed.");
    }

    #endregion

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only sets the flag, so a second Dispose call returns early. After the flag is set, Log
        // and Flush throw.
        if (_isDisposed)
            return;
        this._isDisposed = true;
    }
}
