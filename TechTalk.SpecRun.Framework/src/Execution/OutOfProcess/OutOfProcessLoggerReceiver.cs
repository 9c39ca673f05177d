/*
 * Passes each message received through IOutOfProcessLogger unchanged to the ITestLogger given at
 * construction, with no filtering or formatting.
 */
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    public class OutOfProcessLoggerReceiver : IOutOfProcessLogger
    {
        readonly ITestLogger _testLogger;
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
