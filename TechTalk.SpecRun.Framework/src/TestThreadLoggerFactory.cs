/*
 * Creates a new TestThreadLogger on each call, binding the given test logger to one thread id.
 */
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework
{
    public class TestThreadLoggerFactory : ITestThreadLoggerFactory
    {
        public ITestThreadLogger BuildFromTestLoggerAndTestThreadId(ITestLogger testLogger, int testThreadId)
        {
            return new TestThreadLogger(testLogger, testThreadId);
        }
    }
}
