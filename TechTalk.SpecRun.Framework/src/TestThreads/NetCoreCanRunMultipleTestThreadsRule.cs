/*
 * Decides whether several test threads may run, based on the operating system and on the apartment
 * state of the calling thread.
 */
using SpecFlow.Plus.Shared.Services.Runtime;
using SpecFlow.Plus.Shared.Threading;

namespace TechTalk.SpecRun.Framework.TestThreads
{
    public class NetCoreCanRunMultipleTestThreadsRule : ICanRunMultipleTestThreadsRule
    {
        private readonly IRuntimeInformationProvider _runtimeInformationProvider;
        private readonly IThreadApartmentStateFetcher _threadApartmentStateFetcher;

        public NetCoreCanRunMultipleTestThreadsRule(IRuntimeInformationProvider runtimeInformationProvider, IThreadApartmentStateFetcher threadApartmentStateFetcher)
        {
            _runtimeInformationProvider = runtimeInformationProvider;
            _threadApartmentStateFetcher = threadApartmentStateFetcher;
        }

        public bool CanRunMultipleTestThreads()
        {
            // On Windows the answer depends on the calling thread: an STA thread gives false and
            // any other state gives true. Every other operating system gives true without checking
            // the apartment state.
            if (_runtimeInformationProvider.IsOperatingSystemWindows())
            {
                return _threadApartmentStateFetcher.GetCurrentThreadApartmentState() != ThreadApartmentState.STA;
            }

            return true;
        }
    }
}
