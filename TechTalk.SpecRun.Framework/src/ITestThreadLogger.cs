using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// A test logger labelled with one test thread.
    /// </summary>
    public interface ITestThreadLogger
    {
        void Log(string message);
        ITestLogger GetTestLogger();
    }

    public interface ITestThreadLoggerFactory
    {
        ITestThreadLogger BuildFromTestLoggerAndTestThreadId(ITestLogger testLogger, int testThreadId);
    }
}
