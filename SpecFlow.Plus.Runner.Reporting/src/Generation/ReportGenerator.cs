/*
 * Produces one report in two stages: the renderer turns the test run result and configuration
 * entry into report content, then a writer chosen by the factory for that entry writes the
 * content. Both stages return a choice of string or error, and the writer's choice is returned as
 * is.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Runner.Reporting.Rendering;
using SpecFlow.Plus.Runner.Reporting.Translation;
using SpecFlow.Plus.Runner.Reporting.Writers;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Tracing;

namespace SpecFlow.Plus.Runner.Reporting.Generation
{
    public class ReportGenerator : IReportGenerator
    {
        private readonly IReportRenderer _reportRenderer;
        private readonly IReportWriterFactory _reportWriterFactory;

        public ReportGenerator(
            IReportRenderer reportRenderer,
            IReportWriterFactory reportWriterFactory)
        {
            _reportRenderer = reportRenderer;
            _reportWriterFactory = reportWriterFactory;
        }

        public FSharpChoice<string, Error<string>> GenerateReport(
            TestRunResult testRunResult,
            ReportConfigurationEntry reportConfigurationEntry)
        {
            var renderReportChoice = _reportRenderer.RenderReport(testRunResult, reportConfigurationEntry);

            // A render error is passed back with its message and the writer factory is not called,
            // so nothing is written.
            if (renderReportChoice.IsError(out var message))
                return message.AsErrorChoice<string, string>();

            var renderedReport = renderReportChoice.GetValueChoice();

            // The writer is requested per configuration entry, and only after rendering has
            // succeeded.
            var reportWriter = _reportWriterFactory.FromReportConfigurationEntry(reportConfigurationEntry);

            return reportWriter.WriteReport(reportConfigurationEntry, renderedReport);
        }
    }
}
