using System;

namespace TechTalk.SpecRun.Framework.Logging
{
    /// <summary>
    /// Loggers must release their resources on Dispose at the end of a test run.
    /// </summary>
    public interface ITestLogger : IDisposable
    {
        /// <summary>
        /// Accepts plain text messages.
        /// </summary>
        void Log(string message);
    }

}
