using BoDi;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Execution
{
    public interface IExecutionEngine
    {
        /// <summary>
        /// Runs the profile's tests and returns the run's result; throws ActivationException when
        /// the licence gate refuses the run.
        /// </summary>
        TestRunResult ExecuteTestSuite(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer);

        void TraceSummary(TestRunResult testRunResult, TestRunExecutionConfiguration executionConfiguration);
    }
}
