/*
 * Sets a thread's apartment state only when the runtime information provider reports Windows. On a
 * Unix-like system it returns without touching the thread, and it also does nothing if neither
 * platform is reported.
 */
using System.Threading;
using SpecFlow.Plus.Shared.Services.Runtime;

namespace SpecFlow.Plus.Shared.Threading;

public class NetCoreThreadApartmentStateModifier : IThreadApartmentStateModifier
{
    private readonly IRuntimeInformationProvider _runtimeInformationProvider;
        
    public NetCoreThreadApartmentStateModifier(IRuntimeInformationProvider runtimeInformationProvider)
    {
        _runtimeInformationProvider = runtimeInformationProvider;
    }

    public void SetThreadApartmentState(Thread thread, ApartmentState apartmentState)
    {
        // Checked first, so a provider that reports both platforms skips the call.
        if (_runtimeInformationProvider.IsOperatingSystemUnixoid())
        {
            // Apartment state has no effect on OSX and Linux
            return;
        }
            
        if (_runtimeInformationProvider.IsOperatingSystemWindows())
        {
            thread.SetApartmentState(apartmentState);
        }
    }
}
