/*
 * Runs a license migration and reports the outcome as a bool.
 */
namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseMigrationService
    {
        bool Migrate();
    }
}
