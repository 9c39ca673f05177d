using System;
using TechTalk.SpecRun;

namespace SampleTests
{
    public static class Hooks
    {
        [AssemblyInitialize]
        public static void AssemblyInitialize() => Console.WriteLine("assembly initialize");

        [AssemblyCleanup]
        public static void AssemblyCleanup() => Console.WriteLine("assembly cleanup");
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

        [Scenario("Add two numbers", Tags = new[] { "smoke" }, SourceLine = 6)]
        public void AddTwoNumbers()
        {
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
        [Scenario("Write a line", Tags = new[] { "smoke", "console" }, SourceLine = 3)]
        public void WriteALine() => Console.WriteLine("Hello from a scenario");

        [Scenario("Not ready yet", SourceLine = 7, IgnoreMessage = "Not implemented yet")]
        public void NotReadyYet() => throw new NotImplementedException();
    }
}
