/*
 * Reads a raw token string into ActivationTokenData.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Token
{
    public interface IActivationTokenReader
    {
        ActivationTokenData Read(string token);
    }
}
