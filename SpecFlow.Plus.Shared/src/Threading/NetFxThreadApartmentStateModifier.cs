/*
 * Sets the requested apartment state on every thread it is given, with no operating-system check.
 */
using System.Threading;

namespace SpecFlow.Plus.Shared.Threading;

public class NetFxThreadApartmentStateModifier : IThreadApartmentStateModifier
{
    public void SetThreadApartmentState(Thread thread, ApartmentState apartmentState)
    {
        thread.SetApartmentState(apartmentState);
    }
}
