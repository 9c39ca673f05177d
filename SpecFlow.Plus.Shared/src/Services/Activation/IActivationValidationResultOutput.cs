/*
 * Writes an activation validation result to some output.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IActivationValidationResultOutput
    {
        void Write(ActivationValidationResult activationResult);
    }
}
