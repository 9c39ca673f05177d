using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// Hands the log lines to the output service at their level, so errors (the activation message
    /// among them) show in vstest's output also when it leaves informational messages out.
    /// </summary>
    public class MessageLoggerTestLogger : TestLogger
    {
        private readonly IOutputService _outputService;

        public MessageLoggerTestLogger(ITimeService timeService, IOutputService outputService) : base(timeService)
        {
            _outputService = outputService;
        }

        public override void Log(LogEntry logEntry, string threadName)
        {
            if (logEntry.Type == LogType.Error)
                _outputService.WriteErrorLine(logEntry.Message);
            else
                LogInternal(logEntry.Message);
        }

        public override void LogInternal(string message)
        {
            _outputService.WriteLine(message);
        }
    }
}
