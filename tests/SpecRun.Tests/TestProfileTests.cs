using System.IO;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using Xunit;

namespace SpecRun.Tests
{
    public class TestProfileTests
    {
        /// <summary>
        /// A fixed processor count makes the thread count derived from max threads predictable.
        /// </summary>
        private class FourProcessors : IProcessorCount
        {
            public int Value => 4;
        }

        private static string ProfilePath(string name) => Path.Combine(System.AppContext.BaseDirectory, "Profiles", name);

        [Fact]
        public void A_profile_in_the_current_schema_loads_with_its_settings_and_defaults()
        {
            var profile = new TestProfileLoader().LoadTestProfileFromFile(ProfilePath("Full.srprofile"));

            Assert.Equal("Sample", profile.Name);
            Assert.Equal(3, profile.ExecutionSettings.TestThreadCount);
            Assert.Equal(2, profile.ExecutionSettings.StopAfterFailures);
            Assert.Equal(TestSchedulingMode.Random, profile.ExecutionSettings.TestSchedulingMode);
            Assert.Equal(RetryMode.All, profile.ExecutionSettings.RetryMode);
            Assert.Equal(1, profile.ExecutionSettings.RetryCount);
            Assert.Equal(TestThreadIsolation.SharedAppDomain, profile.TestEnvironmentSettings.TestThreadIsolation);
            Assert.Equal(new[] { "Sample.Tests.dll" }, profile.TestAssemblyPaths);
            Assert.Equal("@smoke & !@slow", profile.FilterConfiguration.FilterExpression);
            Assert.Equal(TestRetryResult.Unified, profile.VsTestSettings.TestRetryResults);
            Assert.Equal(0.8m, profile.VsTestSettings.PassRateRelative);
            // A relative pass rate written as a percentage with a decimal comma is divided by 100:
            // "2,5%" gives 0.025.
            Assert.Equal(0.025m, new TestProfileLoader().LoadTestProfileFromXml(
                "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\"><VSTest passRateRelative=\"2,5%\" /></TestProfile>").VsTestSettings.PassRateRelative);
        }

        [Fact]
        public void A_profile_in_the_older_schema_loads_and_max_threads_leave_one_processor_free()
        {
            // With 4 processors, max threads resolves to 4 − 1 = 3, leaving one processor free.
            var profile = new TestProfileLoader(new FourProcessors()).LoadTestProfileFromFile(ProfilePath("Legacy.srprofile"));

            Assert.Equal("Legacy profile", profile.Name);
            Assert.Equal(3, profile.ExecutionSettings.TestThreadCount);
            Assert.Equal(10, profile.ExecutionSettings.StopAfterFailures);
        }

        [Fact]
        public void Invalid_profiles_are_rejected_with_a_configuration_error()
        {
            var loader = new TestProfileLoader();

            var passRates = Assert.Throws<SpecRunConfigurationException>(() => loader.LoadTestProfileFromFile(ProfilePath("BadPassRate.srprofile")));
            // Giving both an absolute and a relative pass rate is rejected, not resolved in favour
            // of one.
            Assert.Contains("Specifying an absolute and a relative pass rate is invalid", passRates.Message);

            var unknown = Assert.Throws<SpecRunConfigurationException>(() => loader.LoadTestProfileFromXml(
                "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\"><Settings projectName=\"x\" colour=\"red\" /></TestProfile>"));
            // An unknown attribute fails the load, and the message ends with the offending name.
            Assert.EndsWith("-> Unknown configuration node: colour", unknown.Message);
        }

        [Fact]
        public void Without_an_existing_profile_file_the_default_profile_is_used()
        {
            var loader = new TestProfileLoader();

            // No existing file gives null rather than an exception, so the caller falls back to
            // the default profile.
            Assert.Null(loader.LoadTestProfileFromFirstExistingFile(new[] { ProfilePath("Missing.srprofile") }));
            var profile = loader.LoadDefaultTestProfile();
            // Default profile values: stop after 3 failures, run on a single thread.
            Assert.Equal(3, profile.ExecutionSettings.StopAfterFailures);
            Assert.Equal(1, profile.ExecutionSettings.TestThreadCount);
        }
    }
}
