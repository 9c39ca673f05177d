/*
 * Key and holder name in stored form, before deserialization into LicenseInfo; both must be
 * non-null or ArgumentNullException is thrown.
 */
using System;
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Shared.Models
{
    public class StorageLicenseInfo
    {
        public StorageLicenseInfo(
            string licenseKey,
            string issuedTo)
        {
            LicenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            IssuedTo = issuedTo ?? throw new ArgumentNullException(nameof(issuedTo));
        }

        public string LicenseKey { get; }
        public string IssuedTo { get; }
    }
}
