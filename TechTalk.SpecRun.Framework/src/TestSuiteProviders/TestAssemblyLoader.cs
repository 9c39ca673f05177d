using System;
using System.Reflection;
using SpecFlow.Plus.Shared.ResultModel;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public class TestAssemblyLoader : ITestAssemblyLoader
    {
        private readonly string _testAssemblyPath;

        public TestAssemblyLoader(string testAssemblyPath)
        {
            _testAssemblyPath = testAssemblyPath;
        }

        /// <summary>
        /// A test assembly that cannot be loaded, a missing one included, is a configuration error.
        /// </summary>
        [RunsInTestAssemblyAppDomain]
        public IResult<Assembly> LoadAssembly()
        {
            try
            {
                // The path is used as given; the suite provider passes a full path.
                return Result<Assembly>.Success(Assembly.LoadFrom(_testAssemblyPath));
            }
            catch (Exception exception)
            {
                return Result<Assembly>.Failure(new SpecRunConfigurationException(
                    $"The test assembly '{_testAssemblyPath}' could not be loaded: {exception.Message}", exception));
            }
        }
    }
}
