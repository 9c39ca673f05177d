/*
 * Runs activation validation with no arguments, so implementations gather their own inputs.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IActivationService
    {
        ActivationValidationResult Validate();
    }
}
