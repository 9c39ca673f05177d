/*
 * A test logger that discards everything: both the internal and the entry-based log calls are
 * overridden with empty bodies.
 */
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.Logging {

    public class NullLogger : TestLogger {
        public NullLogger(ITimeService timeService) : base(timeService) {
        }

        public override void LogInternal(string message) {
        }

        public override void Log(LogEntry logEntry, string currentThread) {
        }
    }
}
