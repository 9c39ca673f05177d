/*
 * Signals a configuration error and offers the usual exception constructors, including one that
 * formats its message.
 */
using System;
using System.Runtime.Serialization;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class SpecRunConfigurationException : Exception
    {
        public SpecRunConfigurationException()
        {
        }

        public SpecRunConfigurationException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// String.Format runs here, so a format string whose placeholders don't match the arguments
        /// throws FormatException instead of creating this exception.
        /// </summary>
        public SpecRunConfigurationException(String messageFormat, params object[] arguments)
            : base(String.Format(messageFormat, arguments))
        {
        }

        public SpecRunConfigurationException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Needed for [Serializable] so the exception can be rebuilt after binary serialization.
        /// </summary>
        protected SpecRunConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
