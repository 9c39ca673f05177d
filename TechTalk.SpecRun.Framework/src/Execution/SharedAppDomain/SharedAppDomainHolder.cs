using System;
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.Remoting;
using ITestLogger = SpecFlow.Plus.Shared.Services.Logging.ITestLogger;

namespace TechTalk.SpecRun.Framework.Execution.SharedAppDomain
{
    /// <summary>
    /// Keeps one domain per test assembly, which every test thread of the shared app domain model runs in.
    /// </summary>
    public interface ISharedAppDomainHolder
    {
        IDisposable GetDomain(IAppDomainManager appDomainManager, string testAssemblyFullPath, ITestLogger logger);
    }

    /// <summary>
    /// The first thread asking for a test assembly's domain makes it; the domains are disposed when the holder
    /// is disposed with its container at the end of the run.
    /// </summary>
    public class SharedAppDomainHolder : ISharedAppDomainHolder, IDisposable
    {
        private readonly Dictionary<string, IDisposable> _domains = new Dictionary<string, IDisposable>();

        public IDisposable GetDomain(IAppDomainManager appDomainManager, string testAssemblyFullPath, ITestLogger logger)
        {
            lock (_domains)
            {
                if (!_domains.TryGetValue(testAssemblyFullPath, out var domain))
                {
                    domain = appDomainManager.CreateDomain(testAssemblyFullPath, logger);
                    _domains.Add(testAssemblyFullPath, domain);
                }

                return domain;
            }
        }

        public void Dispose()
        {
            lock (_domains)
            {
                foreach (var domain in _domains.Values)
                    domain.Dispose();
                _domains.Clear();
            }
        }
    }
}
