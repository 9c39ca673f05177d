using System;
using SpecFlow.Plus.Shared;
using TechTalk.SpecRun.Framework.Infrastructure.Extensions;
using TechTalk.SpecRun.Framework.Services;
using System.IO;
using System.Linq;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Filtering;
using TechTalk.SpecRun.Framework.TaskExecutors;
using TechTalk.SpecRun.Framework.TestSuiteProviders;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using Xunit;

namespace SpecRun.Tests
{
    public class TestDiscoveryTests
    {
        /// <summary>
        /// Relative profile paths resolve against this folder, so both the assembly location and
        /// the missing-assembly message below contain it.
        /// </summary>
        private static readonly string SampleFolder = Path.Combine(AppContext.BaseDirectory, "SampleTests");

        /// <summary>
        /// Wraps a profile fragment in the 1.5 schema root, so each test passes only the elements
        /// it cares about.
        /// </summary>
        internal static TestSuite Discover(string profileXml)
        {
            var profile = new TestProfileLoader().LoadTestProfileFromXml(
                "<TestProfile xmlns=\"http://www.specflow.org/schemas/plus/TestProfile/1.5\">" + profileXml + "</TestProfile>");
            // Without this the relative TestAssemblyPath would not resolve against SampleFolder,
            // and the path assertions would fail.
            profile.TestProfileSettings.BaseFolder = SampleFolder;
            var container = CommonContainerBuilder.Create().RegisterTestRunServices().RegisterTestDiscovery();
            // The profile is prepared before the suite is built, because discovery reads the
            // prepared profile.
            container.Resolve<ITestProfilePreparer>().PrepareTestProfile(profile);
            return container.Resolve<ITestSuiteProvider>().GetTestSuite(profile);
        }

        /// <summary>
        /// Shared with the execution tests so both work on the same discovered suite.
        /// </summary>
        internal const string SampleTests = "<TestAssemblyPaths><TestAssemblyPath>SampleTests.dll</TestAssemblyPath></TestAssemblyPaths>";

        /// <summary>
        /// Chained executors are listed in order with " + ", and a missing executor prints "-". Any
        /// other type prints its class name, so a new executor kind changes the expected strings
        /// instead of being hidden.
        /// </summary>
        private static string Describe(ITaskExecutor executor) => executor switch
        {
            null => "-",
            ChainedTaskExecutor chained => string.Join(" + ", chained.InnerExecutors.Select(Describe)),
            TestInstanceInitializer initializer => "new " + initializer.TestType.FullName,
            InstanceMethodExecutor instance => "instance " + instance.Method.Name,
            StaticOrInstanceMethodExecutor method => "static " + method.Method.Name,
            _ => executor.GetType().Name
        };

        /// <summary>
        /// Format is "id Type:Title (description) [tags] file:line ignoreReason| initializer |
        /// cleanup", plus "| executor" for test items only. For example, node 11 shows "Not
        /// implemented yet" right before the first "|".
        /// </summary>
        private static string Describe(TestNode node) =>
            $"{node.Id} {node.Type}:{node.Title} ({node.Description}) [{string.Join(",", node.Tags)}] {node.Source?.SourceFile}:{node.Source?.SourceLine} " +
            $"{(node as TestItem)?.IgnoreReason ?? (node as TestCollection)?.IgnoreReason}| {Describe(node.Initializer)} | {Describe(node.Cleanup)}" +
            (node is TestItem testItem ? " | " + Describe(testItem.Executor) : "");

        [Fact]
        public void A_test_assembly_gives_its_features_scenarios_and_executors()
        {
            var suite = Discover(SampleTests);

            // The ids show every feature is numbered before any scenario, so adding a sample
            // feature shifts all scenario ids.
            Assert.Equal(new[]
            {
                "0 TestSuite:Unnamed project () [] : | - | -",
                "1 Target:Default () [] : | - | -",
                "2 TestAssembly:SampleTests () [] : | - | -",
                "3 Feature:Calculator (Simple arithmetics) [math] Features/Calculator.feature:2 | new SampleTests.CalculatorFeature + static FeatureSetup | static FeatureTearDown",
                "4 Feature:Console output () [] Features/ConsoleOutput.feature:1 | new SampleTests.ConsoleOutputFeature | -",
                "5 Feature:Unfinished () [] Features/Unfinished.feature:1 | new SampleTests.UnfinishedFeature | -",
                "6 Feature:Broken set-up () [] Features/BrokenSetup.feature:1 | new SampleTests.BrokenSetupFeature + static FeatureSetup | -",
                "7 Feature:Package dependency () [] Features/PackageDependency.feature:1 | new SampleTests.PackageDependencyFeature | -",
                "8 Scenario:Add two numbers () [smoke] Features/Calculator.feature:6 | instance ScenarioSetup | instance ScenarioTearDown | instance AddTwoNumbers",
                "9 Scenario:Divide by zero (Fails with an exception) [failing] Features/Calculator.feature:11 | instance ScenarioSetup | instance ScenarioTearDown | instance DivideByZero",
                "10 Scenario:Write a line () [smoke,console] Features/ConsoleOutput.feature:3 | - | - | instance WriteALine",
                "11 Scenario:Not ready yet () [] Features/ConsoleOutput.feature:7 Not implemented yet| - | - | instance NotReadyYet",
                "12 Scenario:Pending step () [] Features/Unfinished.feature:3 | - | - | instance PendingStep",
                "13 Scenario:Ignored at run time () [] Features/Unfinished.feature:6 | - | - | instance IgnoredAtRunTime",
                "14 Scenario:Read a row () [] Features/BrokenSetup.feature:3 | - | - | instance ReadARow",
                "15 Scenario:Write a row () [] Features/BrokenSetup.feature:6 | - | - | instance WriteARow",
                "16 Scenario:Parse a feature () [] Features/PackageDependency.feature:3 | - | - | instance ParseAFeature"
            }, suite.GetNodeSequence().Select(Describe));
            // Id 2 is the assembly node in the sequence asserted above.
            var assembly = (TestAssemblyCollection)suite.GetTestNode(2);
            Assert.Equal(Path.Combine(SampleFolder, "SampleTests.dll"), assembly.AssemblyReference.Location);
            // Assembly-level hooks are kept on the assembly node, not in the initializer or
            // cleanup columns.
            Assert.Equal(new[] { "static AssemblyInitialize" }, assembly.AssemblyInitializeExecutors.Select(Describe));
            Assert.Equal(new[] { "static AssemblyCleanup" }, assembly.AssemblyCleanupExecutors.Select(Describe));
            // Every scenario points at the same assembly reference object as its assembly node.
            Assert.All(suite.GetTestSequence(), scenario => Assert.Equal(assembly.AssemblyReference, scenario.TestAssembly));
        }

        [Fact]
        public void The_profile_filter_and_each_target_filter_keep_only_the_matching_scenarios()
        {
            // The profile filter drops @failing everywhere. The Console target adds @console on
            // top of it, and the All target has no filter of its own.
            var suite = Discover(SampleTests + "<Filter>!@failing</Filter>" +
                                 "<Targets><Target name=\"Console\"><Filter>@console</Filter></Target><Target name=\"All\" /></Targets>");

            // Each target gets its own copy of the matching scenarios, prefixed with the target
            // name, and the Console target comes first. "Divide by zero" appears under neither
            // target.
            Assert.Equal(new[] { "Console/Console output/Write a line", "All/Calculator/Add two numbers", "All/Console output/Write a line", "All/Console output/Not ready yet",
                    "All/Unfinished/Pending step", "All/Unfinished/Ignored at run time", "All/Broken set-up/Read a row", "All/Broken set-up/Write a row",
                    "All/Package dependency/Parse a feature" },
                suite.GetTestSequence().Select(scenario => $"{scenario.TestTarget}/{scenario.Parent.Title}/{scenario.Title}"));
            // Node 1 is the Console target. Features with no matching scenario under it are left
            // out entirely.
            Assert.Equal(new[] { "Console output" }, suite.GetTestNode(1).GetMostRootChildNodesOf(TestNodeType.Feature).Select(feature => feature.Title));
        }

        [Fact]
        public void A_profile_naming_a_missing_test_assembly_is_a_configuration_error()
        {
            var error = Assert.Throws<SpecRunConfigurationException>(() =>
                Discover("<TestAssemblyPaths><TestAssemblyPath>Missing.dll</TestAssemblyPath></TestAssemblyPaths>"));

            // The message carries the full path built from SampleFolder, not the name given in the
            // profile.
            Assert.StartsWith($"The test assembly '{Path.Combine(SampleFolder, "Missing.dll")}' could not be loaded", error.Message);
        }
    }
}
