/*
 * Reads the current thread's COM apartment state.
 */
using System.Threading;

namespace SpecFlow.Plus.Shared.Threading
{
    public interface IThreadApartmentStateFetcher
    {
        ApartmentState GetCurrentThreadApartmentState();
    }
}
