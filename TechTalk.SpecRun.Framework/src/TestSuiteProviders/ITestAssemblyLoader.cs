/*
 * Loads the test assembly and returns it wrapped in an IResult rather than as a bare Assembly.
 */
using System.Reflection;
using SpecFlow.Plus.Shared.ResultModel;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface ITestAssemblyLoader
    {
        IResult<Assembly> LoadAssembly();
    }
}
