/*
 * Gives the current execution model settings; TargetExecutionModelSettings implements it.
 */
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework
{
    public interface ICurrentExecutionModelSettings
    {
        ExecutionModelSettings GetCurrent();
    }
}
