/*
 * Serializable snapshot of a whole test run, filled by TestRunResultDtoMapper: run settings,
 * culture, report paths, timing, configuration, summary, per-thread results and per-test results.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System;
    using System.Collections.Generic;
    using TechTalk.SpecRun.Framework.Configuration;

    public class TestRunResultDto
    {
        public bool BuildServerMode { get; set; }
        public List<ReportOutputDto> Reports { get; set; }
        /// <summary>
        /// Null when the source run carries no culture value.
        /// </summary>
        public String CurrentCulture { get; set; }
        public string CurrentReportPath { get; set; }
        /// <summary>
        /// StartTime and EndTime are taken by the mapper from the run's ExecutionTime.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public EvaluationMode EvaluationMode { get; set; }
        public IFixedSpecRunConfiguration Configuration { get; set; }
        public TestRunResultSummaryDto Summary { get; set; }
        public string TestSuite { get; set; }
        public List<TestThreadResultDto> TestThreads { get; set; }
        public List<TestItemResultDto> Tests { get; set; }
        public string ReportFileNameParameter { get; set; }
    }
}
