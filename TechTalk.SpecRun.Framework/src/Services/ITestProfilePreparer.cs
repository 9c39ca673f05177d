/*
 * Performs preparation on a given TestProfile and returns nothing to the caller.
 */
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.Services
{
    public interface ITestProfilePreparer
    {
        void PrepareTestProfile(TestProfile testProfile);
    }
}
