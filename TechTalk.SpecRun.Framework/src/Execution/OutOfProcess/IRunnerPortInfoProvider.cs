namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The runner's ports an executor connects to.
    /// </summary>
    public interface IRunnerPortInfoProvider
    {
        ushort CallbackPort { get; }
        ushort LoggerPort { get; }
    }
}
