/*
 * Reports whether a license key string has a valid format.
 */
namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseKeyFormatValidator
    {
        bool Validate(string licenseKey);
    }
}
