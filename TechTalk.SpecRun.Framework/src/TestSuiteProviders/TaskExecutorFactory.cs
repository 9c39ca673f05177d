using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public class TaskExecutorFactory : ITaskExecutorFactory
    {
        /// <summary>
        /// The suite provider uses this for feature and scenario set-up and tear-down, passing the
        /// executors in the order they run.
        /// </summary>
        public ITaskExecutor BuildChainedTaskExecutor(params ITaskExecutor[] taskExecutors)
        {
            return new ChainedTaskExecutor(taskExecutors);
        }

        public ITaskExecutor BuildInstanceMethodExecutor(IMethodReference methodReference)
        {
            return new InstanceMethodExecutor(methodReference);
        }

        /// <summary>
        /// The executor also runs an instance method, on the current test instance.
        /// </summary>
        public ITaskExecutor BuildStaticMethodExecutor(IMethodReference methodReference)
        {
            return new StaticOrInstanceMethodExecutor(methodReference);
        }

        /// <summary>
        /// The suite provider puts this first in a feature's initializer, so the test instance
        /// exists before the set-up methods run.
        /// </summary>
        public ITaskExecutor BuildTestInstanceInitializer(ITypeReference testType)
        {
            return new TestInstanceInitializer(testType);
        }
    }
}
