/*
 * Tells whether the operating system is Unix-like or Windows.
 */
namespace SpecFlow.Plus.Shared.Services.Runtime
{
    public interface IRuntimeInformationProvider
    {
        bool IsOperatingSystemUnixoid();
        bool IsOperatingSystemWindows();
    }
}
