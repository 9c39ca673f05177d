/*
 * Declares a calculation that combines test environment settings with host settings into one
 * ExecutionModelSettings value.
 */
namespace TechTalk.SpecRun.Framework.Execution
{
    public interface IEffectiveExecutionModelSettingsCalculator
    {
        ExecutionModelSettings Calculate(TechTalk.SpecRun.Framework.Configuration.TestEnvironmentSettings environmentSettings, TechTalk.SpecRun.Framework.Configuration.HostSettings host);
    }
}
