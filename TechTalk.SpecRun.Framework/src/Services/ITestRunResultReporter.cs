/*
 * Reports a TestRunResult for a TestProfile and returns a bool to the caller.
 */
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Services
{
    public interface ITestRunResultReporter
    {
        bool Report(TestRunResult testRunResult, TestProfile testProfile);
    }
}
