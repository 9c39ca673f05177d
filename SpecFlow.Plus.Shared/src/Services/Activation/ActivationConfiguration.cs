/*
 * Holds the product name and platform base URL used by activation services.
 */
namespace SpecFlow.Plus.Shared.Services.Activation
{
    public class ActivationConfiguration : IActivationConfiguration
    {
        public string ProductName  { get; set; }
        public string PlatformBaseUrl { get; set; }
    }
}
