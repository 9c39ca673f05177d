/*
 * Base for failed validation results, keeping key and holder; unlike the model classes, it does
 * not reject null for either.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public abstract class InvalidLicenseResult : ValidateLicenseResult
    {
        protected InvalidLicenseResult(string licenseKey, string issuedTo)
        {
            LicenseKey = licenseKey;
            IssuedTo = issuedTo;
        }

        public string IssuedTo { get; }
        public string LicenseKey { get; }
    }
}
