/*
 * Keeps every entry it receives and forwards each one to the attached test loggers, dropping Debug
 * entries unless the config enables debug logging. A logger attached late first gets all earlier
 * entries replayed, so it sees the whole history. One lock guards both the entry list and the
 * logger list. Log takes snapshots under the lock and sends outside it, while attach replays under
 * it, so an attached logger never misses an entry or receives one twice.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SpecFlow.Plus.Shared.Services.Logging
{
    public class Logger : ILogger
    {
        private readonly ILoggingConfig _loggingConfig;
        private readonly ITimeService _timeService;
        private readonly ICurrentThreadService _currentThreadService;
        /// <summary>
        /// Only grows for the life of the logger. No entry is ever removed, so a replay on attach
        /// covers everything logged since construction.
        /// </summary>
        private readonly List<LogEntry> _logEntries = new List<LogEntry>();
        private readonly List<ITestLogger> _testLoggers = new List<ITestLogger>();
        // Guards both lists, as test threads log and attach or detach loggers at the same time.
        private readonly object _synchRoot = new object();

        public Logger(ILoggingConfig loggingConfig, ITimeService timeService, ICurrentThreadService currentThreadService)
        {
            _loggingConfig = loggingConfig;
            _timeService = timeService;
            _currentThreadService = currentThreadService;
        }

        #region Implementation of ILogger

        public void Log(LogType logType, string message)
        {
            // The timestamp is taken before the lock, so under contention entries can enter the
            // list slightly out of time order.
            var logEntry = new LogEntry(_timeService.GetNow(), message, logType);
            ITestLogger[] testLoggers;
            // Adding the entry and copying the loggers under one lock pairs with AttachTestLogger.
            // An entry added before an attach is in that attach's replay, and one added after
            // finds the new logger in the snapshot.
            lock (_synchRoot)
            {
                _logEntries.Add(logEntry);
                testLoggers = _testLoggers.ToArray();
            }
            // Sent outside the lock so that a slow test logger does not block logging on other
            // threads. A logger detached after the snapshot can still receive this entry.
            foreach (var testLogger in testLoggers)
            {
                SendEntryToTestLogger(testLogger, logEntry);
            }
        }

        public void Info(string message)
        {
            Log(LogType.Info, message);
        }

        public void Debug(string message)
        {
            Log(LogType.Debug, message);
        }

        public void Error(string message)
        {
            Log(LogType.Error, message);
        }

        public bool AttachTestLogger(ITestLogger testLogger)
        {
            lock (_synchRoot)
            {
                // Attaching a logger that is already attached returns false and replays nothing,
                // so it never gets the history twice.
                if (_testLoggers.Contains(testLogger))
                {
                    return false;
                }
                else
                {
                    _testLoggers.Add(testLogger);
                    // Runs while the lock is held. CopyList takes the same lock again, which works
                    // because a C# lock is reentrant for the thread that owns it.
                    FlushAllExistingEntriesToTestLogger(testLogger);
                    return true;
                }
            }
        }

        public bool DetachTestLogger(ITestLogger testLogger)
        {
            lock (_synchRoot)
            {
                return _testLoggers.Remove(testLogger);
            }
        }

        public void Flush()
        {
            lock (_synchRoot)
            {
                // Flushes under the lock, so attach and detach on other threads wait until every
                // test logger has flushed.
                _testLoggers.ForEach(i => i.Flush());
            }
        }

        #endregion

        public void FlushAllExistingEntriesToTestLogger(ITestLogger testLogger)
        {
            foreach (var logEntry in CopyList(_logEntries))
            {
                SendEntryToTestLogger(testLogger, logEntry);
            }
        }

        private IEnumerable<LogEntry> CopyList(List<LogEntry> logEntries)
        {
            lock (_synchRoot)
            {
                return logEntries.ToArray();
            }
        }

        public void SendEntryToTestLogger(ITestLogger testLogger, LogEntry logEntry)
        {
            // Filtering happens at send time, not when the entry is stored. Debug entries stay in
            // the history and reach any logger sent them while the config reports debug logging
            // on.
            if (logEntry.Type == LogType.Debug && !_loggingConfig.DebugLogging)
            {
                return;
            }
            // Passes the name of the sending thread, not the one that logged, so replayed entries
            // carry the attaching thread's name.
            testLogger.Log(logEntry, GetCurrentThreadName());
        }

        public string GetCurrentThreadName()
        {
            // Falls back to the managed thread id, for example Thread#7, when the service returns
            // null.
            return _currentThreadService.GetName() ?? $"Thread#{Thread.CurrentThread.ManagedThreadId}";
        }
    }
}
