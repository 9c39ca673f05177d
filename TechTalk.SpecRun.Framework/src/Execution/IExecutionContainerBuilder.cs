/*
 * Declares how a BoDi object container is created for a test profile and run configuration, below
 * a given parent container.
 */
using BoDi;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.Execution
{
    public interface IExecutionContainerBuilder
    {
        IObjectContainer CreateContainer(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer);
    }
}
