/*
 * Reads the apartment state of the thread that calls it, since it takes no thread argument.
 */
using System.Threading;

namespace SpecFlow.Plus.Shared.Threading;

public class ThreadApartmentStateFetcher : IThreadApartmentStateFetcher
{
    #region Implementation of IThreadApartmentStateFetcher

    public ApartmentState GetCurrentThreadApartmentState()
    {
        return Thread.CurrentThread.GetApartmentState();
    }

    #endregion
}
