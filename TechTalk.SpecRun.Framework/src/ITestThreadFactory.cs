using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Builds a test thread with the given id that logs to the given logger.
    /// </summary>
    public interface ITestThreadFactory
    {
        TestThread BuildTestThreadWithIdAndTestLogger(int threadId, ITestLogger testLogger);
    }
}
