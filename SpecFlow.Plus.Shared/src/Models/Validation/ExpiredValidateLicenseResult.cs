/*
 * Invalid-license result for an expired license; it adds the expiry date and an optional upgrade
 * deadline to the key and holder kept by the base.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class ExpiredValidateLicenseResult : InvalidLicenseResult
    {
        public ExpiredValidateLicenseResult(
            string licenseKey,
            string issuedTo,
            DateTime expiredSince,
            DateTime? canUpgradeUntil)
            : base(licenseKey, issuedTo)
        {
            ExpiredSince = expiredSince;
            CanUpgradeUntil = canUpgradeUntil;
        }

        public DateTime ExpiredSince { get; }
        public DateTime? CanUpgradeUntil { get; }
    }
}
