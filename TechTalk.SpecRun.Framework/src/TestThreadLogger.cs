/*
 * Wraps a test logger so that messages from one test thread carry its id; for example,
 * Log("Starting") on thread 3 writes "Thread #3: Starting". GetTestLogger returns the unwrapped
 * logger for output without the prefix.
 */
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework
{
    public class TestThreadLogger : ITestThreadLogger
    {
        private readonly ITestLogger _testLogger;
        private readonly int _testThreadId;

        public TestThreadLogger(
            ITestLogger testLogger,
            int testThreadId)
        {
            _testLogger = testLogger;
            _testThreadId = testThreadId;
        }

        public ITestLogger GetTestLogger()
        {
            return _testLogger;
        }

        public void Log(string message)
        {
            _testLogger.Log($"Thread #{_testThreadId}: {message}");
        }
    }
}
