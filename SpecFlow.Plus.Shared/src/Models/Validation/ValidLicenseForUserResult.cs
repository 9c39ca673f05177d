/*
 * Valid result for a user license; it derives directly from ValidateLicenseResult rather than
 * ValidLicenseResult, so it declares its own key and end date plus the holder.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class ValidLicenseForUserResult : ValidateLicenseResult
    {
        public ValidLicenseForUserResult(
            string licenseKey,
            string issuedTo,
            DateTime? validUntil)
        {
            LicenseKey = licenseKey;
            IssuedTo = issuedTo;
            ValidUntil = validUntil;
        }

        public DateTime? ValidUntil { get; }
        public string IssuedTo { get; }
        public string LicenseKey { get; }
    }
}
