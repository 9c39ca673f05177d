/*
 * Validates a license and its context for execution, answering with one ValidateLicenseResult
 * subtype.
 */
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Models.Validation;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseValidationService
    {
        ValidateLicenseResult ValidateLicenseForExecution(
            LicenseValidationInfo licenseValidationInfo);
    }
}
