using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results.Reporting;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Results
{
    /// <summary>
    /// The result of a whole run: its settings and suite, each thread, each test and the summary.
    /// </summary>
    public class TestRunResult
    {
        public TestProfile Configuration { get; set; }
        public TestSuite TestSuite { get; set; }
        public TestRunResultSummary Summary { get; set; } = new TestRunResultSummary();
        public ExecutionTime ExecutionTime { get; set; } = new ExecutionTime();
        public List<TestThreadResult> TestThreads { get; set; } = new List<TestThreadResult>();
        public List<TestItemResult> Tests { get; set; } = new List<TestItemResult>();
        public List<ReportOutput> Reports { get; set; } = new List<ReportOutput>();
        public bool EvaluationMode { get; set; }
        public bool BuildServerMode { get; set; }
        public FSharpOption<string> CurrentCulture { get; set; } = FSharpOption<string>.None;
        public string CurrentReportPath { get; set; }
        public string ReportFileNameParameter { get; set; }

        public Exception FrameworkError => Summary?.FrameworkErrorException;
    }

    public class TestRunResultSummary
    {
        public TestNodeResultType ConcludedResult { get; set; }
        public Exception FrameworkErrorException { get; set; }

        /// <summary>
        /// The final result of each test, counted by result type.
        /// </summary>
        public Dictionary<TestNodeResultType, int> ResultCounts { get; set; } = new Dictionary<TestNodeResultType, int>();

        /// <summary>
        /// Every execution of a test, retries included, counted by result type.
        /// </summary>
        public Dictionary<TestNodeResultType, int> TestExecutionResultCounts { get; set; } = new Dictionary<TestNodeResultType, int>();
    }

    public class TestThreadResult
    {
        public int ThreadId { get; set; }
        public string MachineName { get; set; }
        public Exception TestThreadError { get; set; }
        public ExecutionTime ExecutionTime { get; set; } = new ExecutionTime();
    }

    /// <summary>
    /// A test and its executions (more than one when it was retried).
    /// </summary>
    public class TestItemResult
    {
        public TestItem TestNode { get; set; }
        public int Id => TestNode.Id;
        public string Title => TestNode.Title;

        /// <summary>
        /// The titles of the test's parents, root first, without the test suite and the default
        /// target.
        /// </summary>
        public IEnumerable<string> ParentTitles => TestNode.GetParentChain(false)
            .FindAll(node => node.Type != TestNodeType.TestSuite && !(node.Type == TestNodeType.Target && node.Title == TestSuiteStructure.TestNode.DEFAULT_TARGET))
            .ConvertAll(node => node.Title);

        public List<TestItemExecutionResult> Executions { get; set; } = new List<TestItemExecutionResult>();
    }

    /// <summary>
    /// One execution of a test; Result stays null while it runs.
    /// </summary>
    public class TestItemExecutionResult
    {
        public TestItemResult TestItemResult { get; set; }
        public int TestItemExecutionIndex { get; set; }
        public int ThreadId { get; set; }
        public int ScheduleOrder { get; set; }
        public int ExecutionOrder { get; set; }
        public ExecutionTime ExecutionTime { get; set; } = new ExecutionTime();
        public TestNodeResult Result { get; set; }

        public TestNodeResultType ResultType => Result?.ResultType ?? TestNodeResultType.Running;

        /// <summary>
        /// The test's title; a retry adds its number, for example "Add item (retry #1)".
        /// </summary>
        public string ExecutionTitle => TestItemExecutionIndex == 0
            ? TestItemResult.Title
            : $"{TestItemResult.Title} (retry #{TestItemExecutionIndex})";
    }
}
