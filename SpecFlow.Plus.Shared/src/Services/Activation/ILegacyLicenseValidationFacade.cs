/*
 * Single parameterless entry point for legacy license validation before execution.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface ILegacyLicenseValidationFacade
    {
        LegacyLicenseValidationResult ValidateLegacyLicenseForExecution();
    }
}
