/*
 * Creates task executors for instance or static methods from a method reference, for initializing
 * a test instance of a type, and for chaining several executors.
 */
using System.Linq.Expressions;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface ITaskExecutorFactory
    {
        /// <summary>
        /// The params array lets callers pass executors inline or as one array.
        /// </summary>
        ITaskExecutor BuildChainedTaskExecutor(params ITaskExecutor[] taskExecutors);

        ITaskExecutor BuildInstanceMethodExecutor(IMethodReference methodReference);

        ITaskExecutor BuildStaticMethodExecutor(IMethodReference methodReference);

        ITaskExecutor BuildTestInstanceInitializer(ITypeReference testType);
    }
}
