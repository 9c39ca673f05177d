/*
 * Contract for loading and saving ActivationData, in whatever medium the implementation chooses.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IActivationDataStore
    {
        ActivationData Load();
        void Save(ActivationData activationData);
    }
}
