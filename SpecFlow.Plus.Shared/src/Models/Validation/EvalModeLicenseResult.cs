/*
 * A data-free validation result whose type alone marks the evaluation-mode outcome.
 */
namespace SpecFlow.Plus.Shared.Models.Validation
{
    public class EvalModeLicenseResult : ValidateLicenseResult
    {
    }
}
