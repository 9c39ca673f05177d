namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using System.Linq;
    using global::SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
    using global::SpecFlow.Plus.Shared.Services;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// Maps a test to its node id and its executions, each with its result through the injected
    /// mapper; the test node itself travels in the run's test suite.
    /// </summary>
    public class TestItemResultDtoMapper : IMapper<TestItemResult, TestItemResultDto>
    {
        private readonly IMapper<TestNodeResult, TestNodeResultDto> _testNodeResultDtoMapper;

        public TestItemResultDtoMapper(IMapper<TestNodeResult, TestNodeResultDto> testNodeResultDtoMapper)
        {
            _testNodeResultDtoMapper = testNodeResultDtoMapper;
        }

        public FSharpOption<TestItemResultDto> Map(TestItemResult source)
        {
            if (source == null)
            {
                return FSharpOption<TestItemResultDto>.None;
            }

            return new TestItemResultDto
            {
                TestNodeId = source.Id,
                TestItemExecutionResultDtos = source.Executions.Select(execution => new TestItemExecutionResultDto
                {
                    TestItemExecutionIndex = execution.TestItemExecutionIndex,
                    ThreadId = execution.ThreadId,
                    ScheduleOrder = execution.ScheduleOrder,
                    ExecutionOrder = execution.ExecutionOrder,
                    StartTime = execution.ExecutionTime.StartTime,
                    EndTime = execution.ExecutionTime.EndTime,
                    // A running execution has no result yet and keeps none.
                    Result = _testNodeResultDtoMapper.Map(execution.Result).ValueIfNone(null)
                }).ToList()
            };
        }
    }
}
