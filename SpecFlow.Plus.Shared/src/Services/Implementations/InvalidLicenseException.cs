/*
 * Exception thrown when license key data or the build information read from resources cannot be
 * read or is not accepted; it adds nothing beyond the standard constructors and serialization
 * support.
 */
using System;
using System.Runtime.Serialization;

namespace SpecFlow.Plus.Shared.Services.Implementations
{
    [Serializable]
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
        { }

        public InvalidLicenseException(string message)
            : base(message)
        { }

        public InvalidLicenseException(string message, Exception inner)
            : base(message, inner)
        { }

        protected InvalidLicenseException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
