/*
 * Test logger that writes to the injected output service. Entries passed on by Logger are printed
 * as their bare message, without the timestamp, thread and level fields the base class would add.
 */
using SpecFlow.Plus.Shared.Services.Logging;

namespace SpecFlow.Plus.Shared.Services.Logging;

public class ConsoleLogger : TestLogger
{
    private readonly IOutputService _outputService;

    public ConsoleLogger(ITimeService timeService, IOutputService outputService) : base(timeService)
    {
        _outputService = outputService;
    }

    /// <summary>
    /// Overrides the base version, so this path skips the base formatting and its disposed check.
    /// </summary>
    public override void Log(LogEntry logEntry, string threadName)
    {
        LogInternal(logEntry.Message);
    }

    public override void LogInternal(string message)
    {
        _outputService.WriteLine(message);
    }
}
