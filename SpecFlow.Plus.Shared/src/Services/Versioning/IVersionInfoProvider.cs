/*
 * Supplies a version as a string.
 */
namespace SpecFlow.Plus.Shared.Services.Versioning
{
    public interface IVersionInfoProvider
    {
        string GetVersion();
    }
}
