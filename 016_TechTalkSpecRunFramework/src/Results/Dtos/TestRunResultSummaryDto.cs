namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Counts per result type, plus any framework error raised during the run.
    /// </summary>
    public class TestRunResultSummaryDto
    {
        public Dictionary<TestNodeResultType, int> ResultCounts { get; set; }
        public Dictionary<TestNodeResultType, int> TestExecutionResultCounts { get; set; }
        public Exception FrameworkErrorException { get; set; }
    }
}
