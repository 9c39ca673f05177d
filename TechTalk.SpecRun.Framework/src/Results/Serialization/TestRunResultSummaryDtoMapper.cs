/*
 * Converts a run summary into its transfer form, or into None when no summary is given.
 */
namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using System.Collections.Generic;
    using Dtos;
    using Microsoft.FSharp.Core;
    using global::SpecFlow.Plus.Shared.Services;

    /// <summary>
    /// Maps the run summary; the count dictionaries are copied, not shared.
    /// </summary>
    public class TestRunResultSummaryDtoMapper : IMapper<TestRunResultSummary, TestRunResultSummaryDto>
    {
        /// <summary>
        /// A None from here makes the run mapper discard the whole run, because the summary is
        /// checked before anything else.
        /// </summary>
        public FSharpOption<TestRunResultSummaryDto> Map(TestRunResultSummary source)
        {
            if (source == null)
            {
                return FSharpOption<TestRunResultSummaryDto>.None;
            }

            // The Dictionary copy constructor throws on a null source, so either count dictionary
            // being null raises an exception rather than yielding None.
            return new TestRunResultSummaryDto
            {
                FrameworkErrorException = source.FrameworkErrorException,
                ResultCounts = new Dictionary<TestNodeResultType, int>(source.ResultCounts),
                TestExecutionResultCounts = new Dictionary<TestNodeResultType, int>(source.TestExecutionResultCounts)
            };
        }
    }
}
