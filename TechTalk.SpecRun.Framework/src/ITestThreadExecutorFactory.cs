using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework
{
    public interface ITestThreadExecutorFactory
    {
        /// <summary>
        /// Builds the test assembly executor of one test thread for its execution model.
        /// </summary>
        IResult<ITestAssemblyExecutor> BuildTestThreadExecutor(ExecutionModelSettings executionModelSettings, DeploymentContext deploymentContext, ITestThreadLogger testThreadLogger);
    }
}
