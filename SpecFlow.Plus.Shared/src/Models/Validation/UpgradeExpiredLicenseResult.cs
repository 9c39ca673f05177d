/*
 * Invalid-license result recording both when the license expired and when its upgrade right ended;
 * unlike ExpiredValidateLicenseResult, the upgrade date is required here.
 */
using System;

namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class UpgradeExpiredLicenseResult : InvalidLicenseResult
    {
        public UpgradeExpiredLicenseResult(
            string licenseKey,
            string issuedTo,
            DateTime expiredSince,
            DateTime upgradeExpiredSince)
            : base(licenseKey, issuedTo)
        {
            ExpiredSince = expiredSince;
            UpgradeExpiredSince = upgradeExpiredSince;
        }

        public DateTime ExpiredSince { get; }
        public DateTime UpgradeExpiredSince { get; }
    }
}
