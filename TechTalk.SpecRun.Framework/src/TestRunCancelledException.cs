/*
 * Signals a cancelled test run with a fixed message, and can be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class TestRunCancelledException : Exception
    {
        public TestRunCancelledException() : base("Test run cancelled")
        {
        }

        /// <summary>
        /// Used during deserialization; only base Exception state is restored, since this class
        /// adds no fields.
        /// </summary>
        protected TestRunCancelledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
