/*
 * Answers whether the process runs on a build server or in a container, reading both facts through
 * an injected IEnvironment. The build-server answer is worked out once, in the constructor, from a
 * fixed list of environment variables. The container answer is read again on every access. Either
 * check returns false if reading the environment throws.
 */
using System;
using System.Linq;
using SpecFlow.Plus.Shared.Extensions;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class ExecutionEnvironment : IExecutionEnvironment
{
    private readonly IEnvironment _environment;

    public ExecutionEnvironment(IEnvironment environment)
    {
        _environment = environment;
        // This is computed once, so variables set after construction do not change
        // RunsInBuildServer.
        RunsInBuildServer = CalculateRunsInBuildServer();
    }

    #region IExecutionEnvironment Members

    private bool CalculateRunsInBuildServer()
    {
        try
        {
            // True as soon as any listed variable holds a non-blank value; one match is enough,
            // whichever tool it belongs to.
            return new[]
            {
                _environment.GetEnvironmentVariable("TF_BUILD"),
                _environment.GetEnvironmentVariable("TEAMCITY_VERSION"),
                _environment.GetEnvironmentVariable("JENKINS_HOME"),
                _environment.GetEnvironmentVariable("GITHUB_ACTIONS"),
                _environment.GetEnvironmentVariable("GITLAB_CI"),
                _environment.GetEnvironmentVariable("CODEBUILD_BUILD_ID"),
                _environment.GetEnvironmentVariable("TRAVIS"),
                _environment.GetEnvironmentVariable("APPVEYOR"),
                _environment.GetEnvironmentVariable("BITBUCKET_BUILD_NUMBER"),
                _environment.GetEnvironmentVariable("bamboo_agentId"),
                _environment.GetEnvironmentVariable("CIRCLECI"),
                _environment.GetEnvironmentVariable("GO_PIPELINE_NAME"),
                _environment.GetEnvironmentVariable("BUDDY"),
                _environment.GetEnvironmentVariable("NEVERCODE"),
                _environment.GetEnvironmentVariable("SEMAPHORE"),
                _environment.GetEnvironmentVariable("BROWSERSTACK_USERNAME"),
                _environment.GetEnvironmentVariable("CF_BUILD_ID"),
                _environment.GetEnvironmentVariable("TentacleVersion")
            }.Any(b => b.IsNotNullOrWhiteSpace());
        }
        catch (Exception)
        {
            // Any failure while reading variables is reported as not running on a build server
            // rather than passed to the caller.
            return false;
        }
    }

    public bool RunsInBuildServer { get; }

    public bool RunsInContainer
    {
        get
        {
            try
            {
                // Read anew on each access, unlike RunsInBuildServer; an exception here also gives
                // false.
                return _environment.IsRunningInContainer;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    #endregion IExecutionEnvironment Members
}
