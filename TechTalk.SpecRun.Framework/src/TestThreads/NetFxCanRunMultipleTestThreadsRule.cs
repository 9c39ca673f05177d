/*
 * Decides whether several test threads may run from the calling thread's apartment state alone,
 * with no operating-system check: false when it is STA, true otherwise.
 */
using SpecFlow.Plus.Shared.Threading;

namespace TechTalk.SpecRun.Framework.TestThreads
{
    public class NetFxCanRunMultipleTestThreadsRule : ICanRunMultipleTestThreadsRule
    {
        private readonly IThreadApartmentStateFetcher _threadApartmentStateFetcher;

        public NetFxCanRunMultipleTestThreadsRule(IThreadApartmentStateFetcher threadApartmentStateFetcher)
        {
            _threadApartmentStateFetcher = threadApartmentStateFetcher;
        }

        public bool CanRunMultipleTestThreads()
        {
            return _threadApartmentStateFetcher.GetCurrentThreadApartmentState() != ThreadApartmentState.STA;
        }
    }
}
