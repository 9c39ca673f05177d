/*
 * Converts a test node result into its serializable DTO. It copies the result type and turns the
 * trace events into DTOs through the injected trace event mapper.
 */
namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using System.Linq;
    using global::SpecFlow.Plus.Shared.Extensions;
    using global::SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
    using Microsoft.FSharp.Core;
    using Tracing;
    using global::SpecFlow.Plus.Shared.Services;

    public class TestNodeResultDtoMapper : IMapper<TestNodeResult, TestNodeResultDto>
    {
        private readonly IMapper<TraceEvent, TraceEventDto> _traceEventDtoMapper;

        public TestNodeResultDtoMapper(IMapper<TraceEvent, TraceEventDto> traceEventDtoMapper)
        {
            this._traceEventDtoMapper = traceEventDtoMapper;
        }

        public FSharpOption<TestNodeResultDto> Map(TestNodeResult source)
        {
            // ReferenceEquals bypasses any overloaded == on TestNodeResult, so only a real null
            // reference gives None instead of a DTO.
            if (ReferenceEquals(source, null))
            {
                return FSharpOption<TestNodeResultDto>.None;
            }

            // ToList materializes whatever MapSomes returns, so the DTO holds a concrete list
            // rather than a deferred query over the source events.
            return new TestNodeResultDto
            {
                ResultType = source.ResultType,
                TraceEvents = source.TraceEvents.MapSomes(this._traceEventDtoMapper).ToList()
            };
        }
    }
}
