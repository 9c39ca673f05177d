/*
 * Runs one command from its parameters and returns an integer exit code.
 */
namespace SpecFlow.Plus.Runner.Reporting.Executors
{
    public interface IExecutor<TParameters>
    {
        int Execute(TParameters parameters);
    }
}
