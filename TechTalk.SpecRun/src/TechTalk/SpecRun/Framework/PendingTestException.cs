using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Thrown by test code to end a test whose steps are not all implemented yet; its result is Pending.
    /// </summary>
    public class PendingTestException : Exception
    {
        public PendingTestException(string message) : base(message)
        {
        }
    }
}
