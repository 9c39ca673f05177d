using System.Collections.Generic;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework
{
    public interface ITestExecutionConfigurationFactory
    {
        /// <summary>
        /// What the test assembly executors of a run need to know of its profile.
        /// </summary>
        TestExecutionConfiguration CreateTestExecutionConfiguration(TestProfile testProfile);
    }

    public class TestExecutionConfigurationFactory : ITestExecutionConfigurationFactory
    {
        public TestExecutionConfiguration CreateTestExecutionConfiguration(TestProfile testProfile)
        {
            return new TestExecutionConfiguration
            {
                IsDryRun = testProfile.IsDryRun,
                CustomEnvironmentVariables = new Dictionary<string, string>()
            };
        }
    }
}
