/*
 * Runs report generation as one command and turns its outcome into an exit code. Execute loads a
 * test run result from the source file path, passes it to the reporter and logs each outcome. It
 * returns -1 when nothing was loaded, -2 when the reporter returns false, and 0 on success. The
 * logger, loader and reporter are injected through the constructor.
 */
using SpecFlow.Plus.Runner.Reporting.ProgramParameters;
using SpecFlow.Plus.Runner.Reporting.TestRunResultLoading;
using SpecFlow.Plus.Runner.Reporting.TestRunResultReporting;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services.Logging;

namespace SpecFlow.Plus.Runner.Reporting.Executors
{
    public class GenerateExecutor : IExecutor<GenerateParameters>
    {
        private readonly ILogger _logger;
        private readonly ITestRunResultLoader _testRunResultLoader;
        private readonly ITestRunResultReporter _testRunResultReporter;

        public GenerateExecutor(
            ILogger logger,
            ITestRunResultLoader testRunResultLoader,
            ITestRunResultReporter testRunResultReporter)
        {
            _logger = logger;
            _testRunResultLoader = testRunResultLoader;
            _testRunResultReporter = testRunResultReporter;
        }

        public int Execute(GenerateParameters parameters)
        {
            var testRunResultMaybe = _testRunResultLoader.LoadTestRunResult(parameters.SourceFilePath);

            if (testRunResultMaybe.IsNone())
            {
                _logger.Error("Could not fetch the test run results.");
                return -1;
            }

            // Value is read only after the IsNone check above, so reaching this line means a
            // result was loaded.
            if (!_testRunResultReporter.ReportResult(testRunResultMaybe.Value))
            {
                _logger.Error("Failed generating one or more reports.");
                return -2;
            }

            _logger.Info("Finished generating reports.");
            return 0;
        }
    }
}
