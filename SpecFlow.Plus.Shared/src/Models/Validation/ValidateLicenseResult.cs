/*
 * Empty root of all license validation results; callers tell outcomes apart by subtype.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public abstract class ValidateLicenseResult
    {
    }
}
