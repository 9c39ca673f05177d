/*
 * Adds to the run summary two count maps per result type, for all results and for test executions,
 * plus a framework error exception.
 */
using System;
using System.Collections.Generic;

namespace TechTalk.SpecRun.Framework.Results.Dtos {

    public partial class TestRunResultSummaryDto {
        public Dictionary<TestNodeResultType, int> ResultCounts { get; set; }

        public Exception FrameworkErrorException { get; set; }

        public Dictionary<TestNodeResultType, int> TestExecutionResultCounts { get; set; }
    }
}
