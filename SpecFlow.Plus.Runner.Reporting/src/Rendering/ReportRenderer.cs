using System;
using System.Globalization;
using Microsoft.FSharp.Core;
using Scriban;
using Scriban.Runtime;
using Scriban.Syntax;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Runner.Reporting.Translation;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Models;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Tracing;

namespace SpecFlow.Plus.Runner.Reporting.Rendering
{
    /// <summary>
    /// Renders a Scriban template. It sees the run as test_run_result (members in snake_case, for
    /// example test_run_result.summary.result_counts) and translate, the translator's text for a
    /// trace event; numbers and dates follow the template's output culture.
    /// </summary>
    public class ReportRenderer : IReportRenderer
    {
        private readonly ITranslator _translator;

        public ReportRenderer(ITranslator translator)
        {
            _translator = translator;
        }

        public FSharpChoice<string, Error<string>> RenderReport(TestRunResult testRunResult, ReportConfigurationEntry reportConfigurationEntry)
        {
            var templateSource = reportConfigurationEntry.TemplateSource;
            var templateText = templateSource.LoadTemplate();
            if (templateText.IsNone())
            {
                return $"The report template '{templateSource.Name}' could not be loaded.".AsErrorChoice<string, string>();
            }

            var template = Template.Parse(templateText.Value, templateSource.Name);
            if (template.HasErrors)
            {
                return $"The report template '{templateSource.Name}' has errors: {string.Join("; ", template.Messages)}".AsErrorChoice<string, string>();
            }

            var globals = new ScriptObject { ["test_run_result"] = testRunResult };
            globals.Import("translate", new Func<TraceEvent, string>(traceEvent => _translator.Translate(traceEvent, testRunResult)));
            // No limit on loops or text: a run has as many tests and as much output as it has.
            var context = new TemplateContext { LoopLimit = 0, LimitToString = 0 };
            try
            {
                if (!string.IsNullOrEmpty(reportConfigurationEntry.OutputCulture))
                {
                    context.PushCulture(new CultureInfo(reportConfigurationEntry.OutputCulture));
                }

                context.PushGlobal(globals);
                return template.Render(context).AsValueChoice<string, string>();
            }
            catch (Exception ex) when (ex is ScriptRuntimeException || ex is CultureNotFoundException)
            {
                return $"The report template '{templateSource.Name}' failed: {ex.Message}".AsErrorChoice<string, string>();
            }
        }
    }
}
