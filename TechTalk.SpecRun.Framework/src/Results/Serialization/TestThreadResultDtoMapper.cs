/*
 * Converts one test thread result into its DTO. It copies the thread id, machine name and thread
 * error and takes the start and end times from ExecutionTime; a null source gives None.
 */
namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using Microsoft.FSharp.Core;
    using global::SpecFlow.Plus.Shared.Services;

    public class TestThreadResultDtoMapper : IMapper<TestThreadResult, TestThreadResultDto>
    {
        public FSharpOption<TestThreadResultDto> Map(TestThreadResult source)
        {
            if (source == null)
            {
                return FSharpOption<TestThreadResultDto>.None;
            }

            return new TestThreadResultDto
            {
                ThreadId = source.ThreadId,
                MachineName = source.MachineName,
                TestThreadError = source.TestThreadError,
                StartTime = source.ExecutionTime.StartTime,
                EndTime = source.ExecutionTime.EndTime
            };
        }
    }
}
