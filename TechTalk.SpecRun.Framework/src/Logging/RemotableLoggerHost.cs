/*
 * Wraps an ITestLogger and passes each Log, Flush and Dispose call straight to it, so the host can
 * stand wherever an ITestLogger is expected while also being a RemotableObjectHost.
 */
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.Logging
{
    [System.Serializable]
    public class RemotableLoggerHost : RemotableObjectHost, global::SpecFlow.Plus.Shared.Services.Logging.ITestLogger, System.IDisposable
    {
        private readonly global::SpecFlow.Plus.Shared.Services.Logging.ITestLogger _logger;

        public RemotableLoggerHost(global::SpecFlow.Plus.Shared.Services.Logging.ITestLogger logger)
        {
            // The logger is not checked for null, so a null value only fails at the first
            // forwarded call.
            _logger = logger;
        }

        public void Log(string message)
        {
            _logger.Log(message);
        }
        public void Log(LogEntry logEntry, string threadName)
        {
            _logger.Log(logEntry, threadName);
        }
        public void Flush()
        {
            _logger.Flush();
        }

        public void Dispose()
        {
            // Disposing the host also disposes the wrapped logger.
            _logger.Dispose();
        }
    }
}
