/*
 * A data object for one whole test run: profile, test suite tree, summary counts, timing, per-test
 * and per-thread results, and report output details.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Results.Dtos {

    public class TestRunResultDto {
        public TestProfile Configuration { get; set; }

        /// <summary>
        /// When Json.NET handles this type, the suite goes through TestNodeJsonConverter rather
        /// than default object serialization.
        /// </summary>
        [JsonConverter(typeof(TestNodeJsonConverter))]
        public TestSuite TestSuite { get; set; }

        public TestRunResultSummaryDto Summary { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public List<TestItemResultDto> Tests { get; set; }

        public List<TestThreadResultDto> TestThreads { get; set; }

        public bool EvaluationMode { get; set; }

        public bool BuildServerMode { get; set; }

        public List<ReportOutputDto> Reports { get; set; }

        public string CurrentReportPath { get; set; }

        public string CurrentCulture { get; set; }

        public string ReportFileNameParameter { get; set; }
    }
}
