using TechTalk.SpecRun.Framework.Execution.InProcess;
using TechTalk.SpecRun.Framework.FrameworkDependent;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    public interface ITestAssemblyExecutorFactory
    {
        ITestAssemblyExecutor CreateTestAssemblyExecutor();
    }

    /// <summary>
    /// The executor program runs a thread's tests in itself: on .NET in an assembly load context of the
    /// test assembly, so its dependencies resolve from its .deps.json; on .NET Framework (the clr40
    /// executor), which has no such contexts, the test assembly is loaded from its path, which finds the
    /// dependencies beside it.
    /// </summary>
    public class TestAssemblyExecutorFactory : ITestAssemblyExecutorFactory
    {
        private readonly IAssemblyLoadContextFactory _assemblyLoadContextFactory;
        private readonly IEnvironment _environment;

        public TestAssemblyExecutorFactory(IAssemblyLoadContextFactory assemblyLoadContextFactory, IEnvironment environment)
        {
            _assemblyLoadContextFactory = assemblyLoadContextFactory;
            _environment = environment;
        }

        public ITestAssemblyExecutor CreateTestAssemblyExecutor()
        {
            if (_environment.DotNetCoreVersion == null)
            {
                return new TestAssemblyExecutor();
            }

            return new InProcAppDomainTestAssemblyExecutorHost(new AssemblyLoadContextManager(_assemblyLoadContextFactory));
        }
    }
}
