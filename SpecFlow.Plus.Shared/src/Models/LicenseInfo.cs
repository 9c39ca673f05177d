/*
 * Immutable description of a decoded license: key, holder, version, activation flag, optional
 * validity and upgrade end dates, and license type.
 */
using System;

namespace SpecFlow.Plus.Shared.Models
{
    public class LicenseInfo
    {
        public LicenseInfo(
            string licenseKey,
            string issuedTo,
            byte licenseVersion,
            bool requiresActivation,
            DateTime? validUntil,
            DateTime? canUpgradeUntil,
            LicenseType licenseType)
        {
            // Key and holder must be non-null or ArgumentNullException is thrown; the dates may be
            // null, and the remaining values are taken unchecked.
            LicenseKey = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
            IssuedTo = issuedTo ?? throw new ArgumentNullException(nameof(issuedTo));
            LicenseVersion = licenseVersion;
            RequiresActivation = requiresActivation;
            ValidUntil = validUntil;
            CanUpgradeUntil = canUpgradeUntil;
            LicenseType = licenseType;
        }

        public string LicenseKey { get; }
        public string IssuedTo { get; }
        public DateTime? ValidUntil { get; }
        public DateTime? CanUpgradeUntil { get; }
        public LicenseType LicenseType { get; }
        public byte LicenseVersion { get; }
        public bool RequiresActivation { get; }
    }
}
