/*
 * Receives log messages through the out-of-process logger interface and passes each one unchanged
 * to the test logger supplied at construction.
 */
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProc
{
    public class OutOfProcessLoggerReceiver : IOutOfProcessLogger
    {
        private readonly ITestLogger _testLogger;

        public OutOfProcessLoggerReceiver(ITestLogger testLogger)
        {
            _testLogger = testLogger;
        }

        public void Log(string message)
        {
            _testLogger.Log(message);
        }
    }
}
