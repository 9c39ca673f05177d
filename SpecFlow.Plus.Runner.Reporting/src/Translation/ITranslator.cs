/*
 * Turns trace events into text and looks up Gherkin keywords for a test run result; the keyword
 * lookup may yield none.
 */
using Microsoft.FSharp.Core;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Tracing;

namespace SpecFlow.Plus.Runner.Reporting.Translation
{
    public interface ITranslator
    {
        string Translate(TraceEvent traceEvent, TestRunResult testRunResult);
        FSharpOption<string> GetGherkinKeywordInLanguage(GherkinKeyWord gherkinKeyWord, TestRunResult testRunResult);
    }
}
