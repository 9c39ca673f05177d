using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Thrown by test code to end a test that ignores itself while running; its result is Ignored.
    /// </summary>
    public class IgnoredTestException : Exception
    {
        public IgnoredTestException(string message) : base(message)
        {
        }
    }
}
