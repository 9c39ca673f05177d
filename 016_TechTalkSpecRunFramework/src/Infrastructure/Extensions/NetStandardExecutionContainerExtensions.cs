using BoDi;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.FrameworkDependent;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.Services;
using static SpecFlow.Plus.Shared.CommonContainerBuilder;

namespace TechTalk.SpecRun.Framework.Infrastructure.Extensions
{
    public static class NetStandardExecutionContainerExtensions
    {
        public static IObjectContainer RegisterAppDomainManager(this IObjectContainer objectContainer)
        {
            objectContainer.RegisterTypeAs<AssemblyLoadContextFactory, IAssemblyLoadContextFactory>();
            // The load-context manager is registered as the IAppDomainManager implementation, so
            // code asking for an app domain manager gets assembly-load-context isolation on this
            // runtime.
            objectContainer.RegisterTypeAs<AssemblyLoadContextManager, IAppDomainManager>();
            return objectContainer;
        }

        public static IObjectContainer RegisterExecutionResultPublisher(this IObjectContainer objectContainer)
        {
            // Live publishing is switched off by registering the disabled publisher.
            objectContainer.RegisterTypeAs<DisabledExecutionResultPublisher, IExecutionResultPublisher>();
            return objectContainer;
        }

        public static IObjectContainer RegisterReporting(this IObjectContainer objectContainer)
        {
            // Registered as a single instance so the whole run shares one external-process
            // reporter.
            return objectContainer.RegisterTypeSingleInstance<ExternalProcessTestRunResultReporter, ITestRunResultReporter>();
        }
    }
}
