namespace TechTalk.SpecRun.Framework.Results.Serialization
{
    using Dtos;
    using Microsoft.FSharp.Core;
    using Reporting;
    using global::SpecFlow.Plus.Shared.Services;

    public class ReportOutputDtoMapper : IMapper<ReportOutput, ReportOutputDto>
    {
        public FSharpOption<ReportOutputDto> Map(ReportOutput source)
        {
            // A null output maps to None rather than Some(null); otherwise only the path is
            // copied, and the DTO converts implicitly to Some.
            if (source == null)
            {
                return FSharpOption<ReportOutputDto>.None;
            }

            return new ReportOutputDto { ReportPathAndFileName = source.ReportPathAndFileName };
        }
    }
}
