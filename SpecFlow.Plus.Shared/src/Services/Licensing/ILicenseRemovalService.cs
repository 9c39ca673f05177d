/*
 * Removes the license and reports the outcome as a bool.
 */
namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseRemovalService
    {
        bool RemoveLicense();
    }
}
