using System;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    /// <summary>
    /// The app domains of this runtime: an assembly load context for the test assembly. The context hands
    /// the loads of this product's assemblies to the default context, so an executor made here shares its
    /// types with the runner and with the test assembly's references.
    /// </summary>
    public class AssemblyLoadContextManager : IAppDomainManager
    {
        private readonly IAssemblyLoadContextFactory _assemblyLoadContextFactory;

        public AssemblyLoadContextManager(IAssemblyLoadContextFactory assemblyLoadContextFactory)
        {
            _assemblyLoadContextFactory = assemblyLoadContextFactory;
        }

        public IDisposable CreateDomain(string testAssemblyFullPath, ITestLogger logger)
        {
            return _assemblyLoadContextFactory.CreateAssemblyLoadContext(testAssemblyFullPath, logger);
        }

        public ITestAssemblyExecutor CreateTestAssemblyExecutor(IDisposable domain)
        {
            return new TestAssemblyExecutor();
        }
    }
}
