/*
 * Writes any license validation result, whatever its subtype, to some output.
 */
using SpecFlow.Plus.Shared.Models.Validation;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IValidateLicenseResultOutput
    {
        void Write(ValidateLicenseResult validateLicenseResult);
    }
}
