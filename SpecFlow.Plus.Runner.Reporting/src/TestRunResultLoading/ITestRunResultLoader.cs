/*
 * Loads a test run result from a source file path as an optional value.
 */
using Microsoft.FSharp.Core;
using TechTalk.SpecRun.Framework.Results;

namespace SpecFlow.Plus.Runner.Reporting.TestRunResultLoading
{
    public interface ITestRunResultLoader
    {
        FSharpOption<TestRunResult> LoadTestRunResult(string sourceFilePath);
    }
}
