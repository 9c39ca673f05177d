/*
 * Invalid-license result for an OEM license used outside embedded mode; it holds only the base key
 * and holder.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class OemLicenseNotInEmbeddedModeResult : InvalidLicenseResult
    {
        public OemLicenseNotInEmbeddedModeResult(
            string licenseKey,
            string issuedTo) : base(
            licenseKey,
            issuedTo)
        {
        }
    }
}
