/*
 * Explicit values start at 1, so the default value 0 is not a named member.
 */
namespace SpecFlow.Plus.Shared.Models
{
    public enum LicenseType : byte
    {
        SpecFlowPlusSeatLicense = 1,
        SpecFlowPlusProjectLicense = 2,
        SpecFlowPlusOemLicense = 3,
    }
}
