using BoDi;
using TechTalk.SpecRun.Framework.Logging;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Infrastructure
{
    /// <summary>
    /// The container of one source's run: the adapter's services with that run's tracer.
    /// </summary>
    public class SingleSourceTestExecutorContainerBuilder : ISingleSourceTestExecutorContainerBuilder
    {
        private readonly IObjectContainer _parentObjectContainer;

        public SingleSourceTestExecutorContainerBuilder(IObjectContainer parentObjectContainer)
        {
            _parentObjectContainer = parentObjectContainer;
        }

        public IObjectContainer Build(ITestRunTracer testRunTracer)
        {
            // A child of the adapter's container: this run's registrations stay in it, and the
            // parent's services still resolve through it.
            var container = new ObjectContainer(_parentObjectContainer);
            // The engine's services resolve this run's tracer from here.
            container.RegisterInstanceAs(testRunTracer);
            return container;
        }
    }
}
