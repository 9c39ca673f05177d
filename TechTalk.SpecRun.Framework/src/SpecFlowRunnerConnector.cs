using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Where code inside the test assembly finds the runner. The values are kept per test thread, so every
    /// connector on the thread that runs the tests sees what that thread's executor set.
    /// </summary>
    public class SpecFlowRunnerConnector
    {
        [ThreadStatic] private static bool _isDryRun;
        [ThreadStatic] private static string _testSourcePath;
        [ThreadStatic] private static ISpecRunner _specRunner;

        public bool IsDryRun
        {
            get => _isDryRun;
            set => _isDryRun = value;
        }

        public string TestSourcePath
        {
            get => _testSourcePath;
            set => _testSourcePath = value;
        }

        public ISpecRunner SpecRunner
        {
            get => _specRunner;
            set => _specRunner = value;
        }
    }
}
