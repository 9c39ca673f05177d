/*
 * Converts a whole test run result into a TestRunResultDto. It hands the summary, the reports, the
 * threads and the tests to four injected mappers and copies the remaining fields directly. The
 * conversion is all or nothing: a null source gives None, and so does a summary that maps to None
 * or any single report, thread or test that maps to None. The child mappers run in a fixed order
 * (summary, reports, threads, tests), and the method returns at the first failure.
 */
namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using System.Linq;
    using global::SpecFlow.Plus.Shared.Extensions;
    using global::SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
    using global::SpecFlow.Plus.Shared.Services;
    using Microsoft.FSharp.Core;
    using Reporting;

    public class TestRunResultDtoMapper : IMapper<TestRunResult, TestRunResultDto>
    {
        private readonly IMapper<TestRunResultSummary, TestRunResultSummaryDto> _testRunResultSummaryDtoMapper;
        private readonly IMapper<ReportOutput, ReportOutputDto> _reportOutputDtoMapper;
        private readonly IMapper<TestThreadResult, TestThreadResultDto> _testThreadResultDtoMapper;
        private readonly IMapper<TestItemResult, TestItemResultDto> _testItemResultDtoMapper;

        public TestRunResultDtoMapper(
            IMapper<TestRunResultSummary, TestRunResultSummaryDto> testRunResultSummaryDtoMapper,
            IMapper<ReportOutput, ReportOutputDto> reportOutputDtoMapper,
            IMapper<TestThreadResult, TestThreadResultDto> testThreadResultDtoMapper,
            IMapper<TestItemResult, TestItemResultDto> testItemResultDtoMapper)
        {
            this._testRunResultSummaryDtoMapper = testRunResultSummaryDtoMapper;
            this._reportOutputDtoMapper = reportOutputDtoMapper;
            this._testThreadResultDtoMapper = testThreadResultDtoMapper;
            this._testItemResultDtoMapper = testItemResultDtoMapper;
        }

        public FSharpOption<TestRunResultDto> Map(TestRunResult source)
        {
            if (source == null)
            {
                return FSharpOption<TestRunResultDto>.None;
            }

            var summaryDto = _testRunResultSummaryDtoMapper.Map(source.Summary);

            // The summary is checked first, so if it cannot be mapped, none of the collections are
            // mapped at all.
            if (summaryDto.IsNone())
            {
                return FSharpOption<TestRunResultDto>.None;
            }

            // Each list is materialized once, so the Any check and the later Select read the same
            // option values without running the mapper twice. For example, if the second of three
            // reports maps to None, the method returns None here, and the threads and tests are
            // never mapped.
            var reportDtos = _reportOutputDtoMapper.Map(source.Reports).ToList();
            if (reportDtos.Any(o => o.IsNone()))
            {
                return FSharpOption<TestRunResultDto>.None;
            }

            var testThreadDtos = _testThreadResultDtoMapper.Map(source.TestThreads).ToList();
            if (testThreadDtos.Any(o => o.IsNone()))
            {
                return FSharpOption<TestRunResultDto>.None;
            }

            var testDtos = _testItemResultDtoMapper.Map(source.Tests).ToList();
            if (testDtos.Any(o => o.IsNone()))
            {
                return FSharpOption<TestRunResultDto>.None;
            }

            // The unwrapping Selects below cannot fail, because every option in the three lists
            // was checked to be Some above.
            return new TestRunResultDto
            {
                BuildServerMode = source.BuildServerMode,
                CurrentCulture = source.CurrentCulture.ValueIfNone(null),
                CurrentReportPath = source.CurrentReportPath,
                StartTime = source.ExecutionTime.StartTime,
                EndTime = source.ExecutionTime.EndTime,
                EvaluationMode = source.EvaluationMode,
                Configuration = source.Configuration,
                Summary = summaryDto.Value,
                Reports = reportDtos.Select(o => o.Value).ToList(),
                TestSuite = source.TestSuite,
                TestThreads = testThreadDtos.Select(o => o.Value).ToList(),
                Tests = testDtos.Select(o => o.Value).ToList(),
                ReportFileNameParameter = source.ReportFileNameParameter
            };
        }
    }
}
