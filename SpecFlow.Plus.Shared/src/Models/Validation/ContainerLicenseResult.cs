/*
 * A data-free validation result whose type alone marks the container outcome.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class ContainerLicenseResult : ValidateLicenseResult
    {
    }
}
