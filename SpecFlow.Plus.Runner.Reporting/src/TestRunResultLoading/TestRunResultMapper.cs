using System.Linq;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;
using TechTalk.SpecRun.Framework.Results.Reporting;
using TechTalk.SpecRun.Framework.TestSuiteStructure;
using TechTalk.SpecRun.Framework.Tracing;

namespace SpecFlow.Plus.Runner.Reporting.TestRunResultLoading
{
    /// <summary>
    /// The way back from the transfer form: each test is found again by its node id in the test
    /// suite, and its executions point back at it.
    /// </summary>
    public class TestRunResultMapper : IMapper<TestRunResultDto, TestRunResult>
    {
        /// <summary>
        /// Gives None only for a null DTO. Summary, TestThreads, Tests and Reports must not be
        /// null, since each is dereferenced and a null one throws.
        /// </summary>
        public FSharpOption<TestRunResult> Map(TestRunResultDto source)
        {
            if (source == null)
            {
                return FSharpOption<TestRunResult>.None;
            }

            // TestThreads, Tests and Reports become new lists. The reporter later adds each
            // written report to this Reports list.
            return new TestRunResult
            {
                Configuration = source.Configuration,
                TestSuite = source.TestSuite,
                Summary = new TestRunResultSummary
                {
                    FrameworkErrorException = source.Summary.FrameworkErrorException,
                    ResultCounts = source.Summary.ResultCounts,
                    TestExecutionResultCounts = source.Summary.TestExecutionResultCounts
                },
                ExecutionTime = new ExecutionTime { StartTime = source.StartTime, EndTime = source.EndTime },
                TestThreads = source.TestThreads.Select(thread => new TestThreadResult
                {
                    ThreadId = thread.ThreadId,
                    MachineName = thread.MachineName,
                    TestThreadError = thread.TestThreadError,
                    ExecutionTime = new ExecutionTime { StartTime = thread.StartTime, EndTime = thread.EndTime }
                }).ToList(),
                Tests = source.Tests.Select(test => MapTest(test, source.TestSuite)).ToList(),
                Reports = source.Reports.Select(report => new ReportOutput { ReportPathAndFileName = report.ReportPathAndFileName }).ToList(),
                EvaluationMode = source.EvaluationMode,
                BuildServerMode = source.BuildServerMode,
                CurrentCulture = source.CurrentCulture.AsFSharpOption(),
                CurrentReportPath = source.CurrentReportPath,
                ReportFileNameParameter = source.ReportFileNameParameter
            };
        }

        /// <summary>
        /// The test is created before its executions so that each execution can point back at this
        /// same instance. The executions list is attached afterwards.
        /// </summary>
        private static TestItemResult MapTest(TestItemResultDto source, TestSuite testSuite)
        {
            var test = new TestItemResult { TestNode = testSuite.GetTestItem(source.TestNodeId) };
            // A null Result stays null. Otherwise its TraceEvents must not be null, and each event
            // is copied field by field into a new TraceEvent.
            test.Executions = source.TestItemExecutionResultDtos.Select(execution => new TestItemExecutionResult
            {
                TestItemResult = test,
                TestItemExecutionIndex = execution.TestItemExecutionIndex,
                ThreadId = execution.ThreadId,
                ScheduleOrder = execution.ScheduleOrder,
                ExecutionOrder = execution.ExecutionOrder,
                ExecutionTime = new ExecutionTime { StartTime = execution.StartTime, EndTime = execution.EndTime },
                Result = execution.Result == null ? null : new TestNodeResult(execution.Result.ResultType,
                    execution.Result.TraceEvents.Select(traceEvent => new TraceEvent
                    {
                        TestNodeId = traceEvent.TestNodeId,
                        Type = traceEvent.Type,
                        ResultType = traceEvent.ResultType,
                        StartTime = traceEvent.StartTime,
                        EndTime = traceEvent.EndTime,
                        BusinessMessages = traceEvent.BusinessMessages,
                        TechMessages = traceEvent.TechMessages,
                        StepBindingInformation = traceEvent.StepBindingInformation,
                        Error = traceEvent.Error,
                        StackTrace = traceEvent.StackTrace
                    }).ToList())
            }).ToList();
            return test;
        }
    }
}
