using System;
using System.Runtime.Serialization;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class SpecRunException : Exception
    {
        public SpecRunException()
        {
        }

        public SpecRunException(string message) : base(message)
        {
        }

        /// <summary>
        /// A mismatched placeholder throws FormatException here; a lone Exception argument binds to
        /// the (message, inner) overload instead.
        /// </summary>
        public SpecRunException(string messageFormat, params object[] arguments)
            : base(string.Format(messageFormat, arguments))
        {
        }

        public SpecRunException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Required so [Serializable] instances can be deserialized.
        /// </summary>
        protected SpecRunException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
