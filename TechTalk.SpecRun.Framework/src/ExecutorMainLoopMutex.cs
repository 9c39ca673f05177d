using System.Threading;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Holds the executor's main thread until any thread releases it; a release before the block
    /// lets the block return at once.
    /// </summary>
    public class ExecutorMainLoopMutex
    {
        private readonly ManualResetEventSlim _released = new ManualResetEventSlim(false);

        public void BlockAtMutex()
        {
            _released.Wait();
        }

        public void ReleaseMutex()
        {
            _released.Set();
        }
    }
}
