/*
 * Tells whether the process runs on a build server or in a container.
 */
namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public interface IExecutionEnvironment
    {
        bool RunsInBuildServer { get; }
        bool RunsInContainer { get; }
    }
}
