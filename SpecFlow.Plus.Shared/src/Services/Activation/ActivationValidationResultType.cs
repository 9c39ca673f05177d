/*
 * Possible outcome kinds when validating product activation.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public enum ActivationValidationResultType
    {
        Activated,
        NeedsActivation,
        ValidLegacyLicense,
        InvalidActivationToken,
        Success,
    }
}
