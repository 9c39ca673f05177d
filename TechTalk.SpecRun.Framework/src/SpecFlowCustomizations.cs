/*
 * Applies run-level settings to the SpecFlow runner connector. It copies the profile's dry-run
 * flag and uses the test assembly's full path as the connector's test source path.
 */
using TechTalk.SpecRun.Framework.Messages;
using TechTalk.SpecRun;

namespace TechTalk.SpecRun.Framework
{
    internal class SpecFlowCustomizations : ISpecFlowCustomizations
    {
        private readonly SpecFlowRunnerConnector _specFlowRunnerConnector;
        private readonly TestExecutionConfiguration _testProfile;
        private readonly string _testAssemblyFullPath;

        public SpecFlowCustomizations(SpecFlowRunnerConnector specFlowRunnerConnector, TestExecutionConfiguration testProfile,
            string testAssemblyFullPath)
        {
            _specFlowRunnerConnector = specFlowRunnerConnector;
            _testProfile = testProfile;
            _testAssemblyFullPath = testAssemblyFullPath;
        }

        public void ApplyTestRunCustomizations()
        {
            _specFlowRunnerConnector.IsDryRun = _testProfile.IsDryRun;
            _specFlowRunnerConnector.TestSourcePath = _testAssemblyFullPath;
        }

        /// <summary>
        /// Does nothing per test; only ApplyTestRunCustomizations changes the connector.
        /// </summary>
        public void ApplyTestCustomizations()
        {
        }
    }
}
