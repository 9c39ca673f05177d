using TechTalk.SpecRun.Framework.Logging;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// How one run is carried out and where it reports: tracer, log, report file and mode.
    /// </summary>
    public class TestRunExecutionConfiguration
    {
        public string ReportFilePath { get; set; }
        public ITestRunTracer TestRunTracer { get; set; }
        public global::SpecFlow.Plus.Shared.Services.Logging.ITestLogger Logger { get; set; }
        public bool BuildServerMode { get; set; }
        public string ExecutionEnviroment { get; set; }
        public bool TestDebuggingMode { get; set; }
    }
}
