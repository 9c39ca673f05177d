/*
 * Valid result for an OEM license, adding the holder name to the key and optional end date kept by
 * the base.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class ValidOemLicenseResult : ValidLicenseResult
    {
        public ValidOemLicenseResult(string licenseKey, string issuedTo, DateTime? validUntil) : base(
            licenseKey,
            validUntil)
        {
            IssuedTo = issuedTo;
        }

        public string IssuedTo { get; }
    }
}
