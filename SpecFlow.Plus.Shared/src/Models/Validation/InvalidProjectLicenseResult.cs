/*
 * Invalid-license result for a project license, with no data beyond the base key and holder.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class InvalidProjectLicenseResult : InvalidLicenseResult
    {
        public InvalidProjectLicenseResult(string licenseKey, string issuedTo) : base(licenseKey, issuedTo)
        {
        }
    }
}
