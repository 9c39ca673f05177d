/*
 * Reports a fixed platform, with Windows always true and Unix-like always false, whatever machine
 * runs the code.
 */
namespace SpecFlow.Plus.Shared.Services.Runtime;

public class RuntimeInformationProvider : IRuntimeInformationProvider
{
    public bool IsOperatingSystemUnixoid()
    {
        return false;
    }

    public bool IsOperatingSystemWindows()
    {
        return true;
    }
}
