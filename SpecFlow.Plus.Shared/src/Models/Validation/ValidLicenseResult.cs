/*
 * Base for valid results, keeping the license key and an optional end date.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public abstract class ValidLicenseResult : ValidateLicenseResult
    {
        protected ValidLicenseResult(string licenseKey, DateTime? validUntil)
        {
            LicenseKey = licenseKey;
            ValidUntil = validUntil;
        }

        public DateTime? ValidUntil { get; }
        public string LicenseKey { get; }
    }
}
