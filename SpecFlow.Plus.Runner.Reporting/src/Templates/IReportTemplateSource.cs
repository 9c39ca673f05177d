/*
 * A named source of report template text, which is loaded as an option.
 */
using Microsoft.FSharp.Core;

namespace SpecFlow.Plus.Runner.Reporting.Templates
{
    public interface IReportTemplateSource
    {
        string Name { get; }
        FSharpOption<string> LoadTemplate();
    }
}
