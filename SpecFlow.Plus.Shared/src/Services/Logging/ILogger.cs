namespace SpecFlow.Plus.Shared.Services.Logging
{
    public interface ILogger
    {
        void Info(string message);
        void Debug(string message);
        void Error(string message);

        // returns whether the log target is attached or was already attached
        bool AttachTestLogger(ITestLogger testLogger);

        // returns whether the log target is detached or was already not attached
        bool DetachTestLogger(ITestLogger testLogger);
        /// <summary>
        /// Pushes buffered entries to attached targets.
        /// </summary>
        void Flush();
    }
}
