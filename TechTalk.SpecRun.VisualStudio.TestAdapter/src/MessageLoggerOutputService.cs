/*
 * Adapts text output to the test platform's IMessageLogger. Every write goes through SendLine:
 * error and warning writes keep their matching message level, and all other writes are sent as
 * Informational.
 */
using SpecFlow.Plus.Shared.Services;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Logging;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    public class MessageLoggerOutputService : IOutputService
    {
        private readonly IMessageLogger _messageLogger;

        public MessageLoggerOutputService(IMessageLogger messageLogger)
        {
            this._messageLogger = messageLogger;
        }

        public void Write(string value)
        {
            SendLine(value);
        }

        public void WriteLine()
        {
            SendLine(null);
        }

        public void WriteLine(string value)
        {
            SendLine(value);
        }

        public void WriteErrorLine(string value)
        {
            SendLine(value, TestMessageLevel.Error);
        }

        public void WriteWarningLine(string value)
        {
            SendLine(value, TestMessageLevel.Warning);
        }

        public void WriteInfoLine(string value)
        {
            SendLine(value);
        }

        /// <summary>
        /// Null or empty values are dropped rather than sent, so WriteLine() with no argument never
        /// produces a message. Write and WriteLine(string) each send one identical message because
        /// no newline is added.
        /// </summary>
        private void SendLine(string value, TestMessageLevel testMessageLevel = TestMessageLevel.Informational)
        {
            if (!string.IsNullOrEmpty(value))
                this._messageLogger.SendMessage(testMessageLevel, value);
        }
    }
}
