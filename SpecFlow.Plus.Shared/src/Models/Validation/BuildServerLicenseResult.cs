/*
 * A data-free validation result whose type alone marks the build-server outcome.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class BuildServerLicenseResult : ValidateLicenseResult
    {
    }
}
