using System;
using TechTalk.SpecRun;
using TechTalk.SpecRun.Framework;

namespace SampleTests
{
    public static class Hooks
    {
        /// <summary>
        /// The counts cover only the hooks of this process.
        /// </summary>
        public static int InitializeCount, CleanupCount;

        [AssemblyInitialize]
        public static void AssemblyInitialize() => Record("assembly initialize " + ++InitializeCount);

        [AssemblyCleanup]
        public static void AssemblyCleanup() => Record("assembly cleanup " + ++CleanupCount);

        /// <summary>
        /// Out of process the counts can't be read, so while SAMPLETESTS_HOOKS_FILE is set each hook also appends its line there.
        /// </summary>
        private static void Record(string line)
        {
            Console.WriteLine(line);
            var hooksFile = Environment.GetEnvironmentVariable("SAMPLETESTS_HOOKS_FILE");
            // When the variable is unset, the line goes to the console only.
            if (hooksFile != null)
                System.IO.File.AppendAllText(hooksFile, line + Environment.NewLine);
        }
    }

    [Feature("Calculator", Description = "Simple arithmetics", Tags = new[] { "math" }, SourceFile = "Features/Calculator.feature", SourceLine = 2)]
    public class CalculatorFeature
    {
        private int _result;

        [FeatureInitialize]
        public static void FeatureSetup() => Console.WriteLine("feature initialize");

        [FeatureCleanup]
        public static void FeatureTearDown() => Console.WriteLine("feature cleanup");

        [ScenarioInitialize]
        public void ScenarioSetup() => _result = 0;

        [ScenarioCleanup]
        public void ScenarioTearDown() => Console.WriteLine("scenario cleanup");

        /// <summary>
        /// While SAMPLETESTS_RUNNING_FILE is set, it first creates that file and waits (10 s at most) until it is deleted.
        /// </summary>
        [Scenario("Add two numbers", Tags = new[] { "smoke" }, SourceLine = 6)]
        public void AddTwoNumbers()
        {
            var runningFile = Environment.GetEnvironmentVariable("SAMPLETESTS_RUNNING_FILE");
            if (runningFile != null)
                System.IO.File.WriteAllText(runningFile, "");
            // At most 100 rounds of 100 ms. Deleting the file from outside lets the scenario go
            // on; until then the file shows that it is running.
            for (var i = 0; runningFile != null && System.IO.File.Exists(runningFile) && i < 100; i++)
                System.Threading.Thread.Sleep(100);
            _result = 1 + 2;
            if (_result != 3)
                throw new InvalidOperationException("1 + 2 should be 3");
        }

        [Scenario("Divide by zero", Description = "Fails with an exception", Tags = new[] { "failing" }, SourceLine = 11)]
        public void DivideByZero()
        {
            throw new DivideByZeroException("Attempted to divide by zero.");
        }
    }

    [Feature("Console output", SourceFile = "Features/ConsoleOutput.feature", SourceLine = 1)]
    public class ConsoleOutputFeature
    {
        /// <summary>
        /// Run by an executor program while SAMPLETESTS_EXIT_EXECUTOR is set, it ends the executor's process.
        /// </summary>
        [Scenario("Write a line", Tags = new[] { "smoke", "console" }, SourceLine = 3)]
        public void WriteALine()
        {
            Console.WriteLine("Hello from a scenario");
            // Only in a process whose entry assembly name starts with the executor's, so a run in
            // any other process is never ended. Exit code 3.
            if (Environment.GetEnvironmentVariable("SAMPLETESTS_EXIT_EXECUTOR") != null &&
                System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name.StartsWith("TechTalk.SpecRun.Framework.Executor") == true)
                Environment.Exit(3);
        }

        /// <summary>
        /// Carries an ignore message; the body throws if it is run anyway.
        /// </summary>
        [Scenario("Not ready yet", SourceLine = 7, IgnoreMessage = "Not implemented yet")]
        public void NotReadyYet() => throw new NotImplementedException();
    }

    [Feature("Unfinished", SourceFile = "Features/Unfinished.feature", SourceLine = 1)]
    public class UnfinishedFeature
    {
        [Scenario("Pending step", SourceLine = 3)]
        public void PendingStep() => throw new PendingTestException("No step definition for 'When I wait'");

        [Scenario("Ignored at run time", SourceLine = 6)]
        public void IgnoredAtRunTime() => throw new IgnoredTestException("Runs on Windows only");
    }

    [Feature("Broken set-up", SourceFile = "Features/BrokenSetup.feature", SourceLine = 1)]
    public class BrokenSetupFeature
    {
        [FeatureInitialize]
        public static void FeatureSetup() => throw new InvalidOperationException("The database is not reachable");

        [Scenario("Read a row", SourceLine = 3)]
        public void ReadARow() { }

        [Scenario("Write a row", SourceLine = 6)]
        public void WriteARow() { }
    }

    [Feature("Package dependency", SourceFile = "Features/PackageDependency.feature", SourceLine = 1)]
    public class PackageDependencyFeature
    {
        [Scenario("Parse a feature", SourceLine = 3)]
        public void ParseAFeature()
        {
            // Needs the Gherkin package when the scenario runs, so it fails if that dependency
            // can't be loaded.
            if (new Gherkin.Parser().Parse(new System.IO.StringReader("Feature: Parsed")).Feature.Name != "Parsed")
                throw new InvalidOperationException("The feature was not parsed");
        }
    }
}
