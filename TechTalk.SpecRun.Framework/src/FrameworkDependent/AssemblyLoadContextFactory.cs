using System;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    public interface IAssemblyLoadContextFactory
    {
        /// <summary>
        /// Loads the test assembly into a new assembly load context; from then on its dependencies resolve
        /// from its .deps.json until the context is disposed.
        /// </summary>
        IDisposable CreateAssemblyLoadContext(string testAssemblyFullPath, ITestLogger logger);
    }

    public class AssemblyLoadContextFactory : IAssemblyLoadContextFactory
    {
        public IDisposable CreateAssemblyLoadContext(string testAssemblyFullPath, ITestLogger logger)
        {
            return new AssemblyHelper(testAssemblyFullPath, logger);
        }
    }
}
