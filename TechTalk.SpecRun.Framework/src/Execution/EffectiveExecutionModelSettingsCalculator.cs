using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.Execution
{
    /// <summary>
    /// Test thread isolation Process runs the tests out of process; AppDomain and SharedAppDomain
    /// (the default) run them in this process.
    /// </summary>
    public class EffectiveExecutionModelSettingsCalculator : IEffectiveExecutionModelSettingsCalculator
    {
        /// <summary>
        /// Only the thread isolation is mapped to an execution model. The other settings pass
        /// through unchanged.
        /// </summary>
        public ExecutionModelSettings Calculate(TestEnvironmentSettings environmentSettings, HostSettings host)
        {
            return new ExecutionModelSettings
            {
                Model = GetModel(environmentSettings.TestThreadIsolation),
                ClrVersion = environmentSettings.ClrVersion,
                FrameworkVersion = environmentSettings.FrameworkVersion,
                Platform = environmentSettings.Platform,
                ApartmentState = environmentSettings.ApartmentState,
                Host = host
            };
        }

        private static TestExecutionModel GetModel(TestThreadIsolation testThreadIsolation)
        {
            switch (testThreadIsolation)
            {
                case TestThreadIsolation.Process:
                    return TestExecutionModel.OutOfProc;
                case TestThreadIsolation.AppDomain:
                    return TestExecutionModel.InProc;
                // Every value other than Process and AppDomain runs in the shared app domain.
                default:
                    return TestExecutionModel.SharedAppDomain;
            }
        }
    }
}
