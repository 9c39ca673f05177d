/*
 * Activation settings: a read-only product name and a settable platform base URL.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public interface IActivationConfiguration
    {
        string ProductName { get; }
        string PlatformBaseUrl { get; set; }
    }
}
