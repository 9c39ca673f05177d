namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The executor program's end of the executor port: the runner calls Initialize, RunTests and
    /// DeInitialize of IOutOfProcessTestAssemblyExecutor on it. The members that drive a
    /// TestAssemblyExecutor come with the executor programs.
    /// </summary>
    public class OutOfProcessTestAssemblyExecutorReceiver
    {
    }
}
