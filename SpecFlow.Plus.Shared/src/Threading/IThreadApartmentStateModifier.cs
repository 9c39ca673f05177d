/*
 * Sets the COM apartment state of a given thread, which .NET allows only before that thread
 * starts.
 */
using System.Threading;

namespace SpecFlow.Plus.Shared.Threading
{
    public interface IThreadApartmentStateModifier
    {
        void SetThreadApartmentState(Thread thread, ApartmentState apartmentState);
    }
}
