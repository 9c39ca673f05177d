/*
 * Reports a test that was skipped because its initialization failed; it always uses a fixed
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class TestInitializationFailedException : Exception
    {
        public TestInitializationFailedException() : base("The test was not executed due to a test initialization failure")
        {
        }

        /// <summary>
        /// Restores the exception after binary deserialization.
        /// </summary>
        protected TestInitializationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
