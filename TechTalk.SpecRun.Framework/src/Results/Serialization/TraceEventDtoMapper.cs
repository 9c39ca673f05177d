/*
 * Converts one trace event into a TraceEventDto by copying each field one to one;
 * TestNodeResultDtoMapper can use it for the trace events of a node result.
 */
namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using Microsoft.FSharp.Core;
    using Tracing;
    using global::SpecFlow.Plus.Shared.Services;

    public class TraceEventDtoMapper : IMapper<TraceEvent, TraceEventDto>
    {
        public FSharpOption<TraceEventDto> Map(TraceEvent source)
        {
            // ReferenceEquals ignores any == overload on TraceEvent, and a null event yields None
            // instead of a DTO.
            if (ReferenceEquals(source, null))
            {
                return FSharpOption<TraceEventDto>.None;
            }

            return new TraceEventDto
            {
                BusinessMessages = source.BusinessMessages,
                EndTime = source.EndTime,
                Error = source.Error,
                ResultType = source.ResultType,
                StackTrace = source.StackTrace,
                StartTime = source.StartTime,
                StepBindingInformation = source.StepBindingInformation,
                TechMessages = source.TechMessages,
                TestNodeId = source.TestNodeId,
                Type = source.Type
            };
        }
    }
}
