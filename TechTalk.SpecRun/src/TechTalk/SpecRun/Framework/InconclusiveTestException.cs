using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Thrown by test code to end a test that could not decide whether it passed; its result is Inconclusive.
    /// </summary>
    public class InconclusiveTestException : Exception
    {
        public InconclusiveTestException(string message) : base(message)
        {
        }
    }
}
