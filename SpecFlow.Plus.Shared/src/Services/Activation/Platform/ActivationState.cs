/*
 * States passed to IActivationPlatformUrlBuilder when building an activation URI.
 */
namespace SpecFlow.Plus.Shared.Services.Activation.Platform
{
    public enum ActivationState
    {
        NotActivatedYet,
        LicenseExpired,
        WithLegacyLicense,
        WithoutLegacyLicense,
    }
}
