using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.TestSuiteProviders
{
    public interface ITestSuiteProvider
    {
        /// <summary>
        /// Builds the tests of the profile's test assemblies, one Target node per profile target,
        /// keeping only the scenarios that the profile and target filters select.
        /// </summary>
        TestSuite GetTestSuite(TestProfile testProfile);
    }
}
