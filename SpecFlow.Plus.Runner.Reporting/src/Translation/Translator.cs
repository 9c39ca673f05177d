using System.Linq;
using Gherkin;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using TechTalk.SpecRun.Common;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Tracing;

namespace SpecFlow.Plus.Runner.Reporting.Translation
{
    /// <summary>
    /// Names a trace event for the report: the arrange, act and assert phases of a test by their
    /// Gherkin keyword (Given, When, Then) in the run's language (its culture, English when none),
    /// the other events by their type.
    /// </summary>
    public class Translator : ITranslator
    {
        private readonly GherkinDialectProvider _gherkinDialectProvider = new GherkinDialectProvider();

        public string Translate(TraceEvent traceEvent, TestRunResult testRunResult)
        {
            switch (traceEvent.Type)
            {
                case TraceEventType.TestArrange:
                    return GetGherkinKeywordInLanguage(GherkinKeyWord.Given, testRunResult).ValueIfNone(nameof(GherkinKeyWord.Given));
                case TraceEventType.TestAct:
                    return GetGherkinKeywordInLanguage(GherkinKeyWord.When, testRunResult).ValueIfNone(nameof(GherkinKeyWord.When));
                case TraceEventType.TestAssert:
                    return GetGherkinKeywordInLanguage(GherkinKeyWord.Then, testRunResult).ValueIfNone(nameof(GherkinKeyWord.Then));
                default:
                    return traceEvent.Type.ToString();
            }
        }

        public FSharpOption<string> GetGherkinKeywordInLanguage(GherkinKeyWord gherkinKeyWord, TestRunResult testRunResult)
        {
            // A culture such as "de-AT" has no dialect of its own and falls back to "de".
            var culture = testRunResult.CurrentCulture.ValueIfNone("en");
            var dialect = GetDialect(culture) ?? GetDialect(culture.Split('-')[0]);
            if (dialect == null)
            {
                return FSharpOption<string>.None;
            }

            var keywords = gherkinKeyWord == GherkinKeyWord.Given ? dialect.GivenStepKeywords
                : gherkinKeyWord == GherkinKeyWord.When ? dialect.WhenStepKeywords
                : dialect.ThenStepKeywords;
            // The list starts with "* ", the keyword that stands for any step.
            return keywords.Select(keyword => keyword.Trim()).FirstOrDefault(keyword => keyword != "*").AsFSharpOption();
        }

        private GherkinDialect GetDialect(string language)
        {
            try
            {
                return _gherkinDialectProvider.GetDialect(language, null);
            }
            catch (NoSuchLanguageException)
            {
                return null;
            }
        }
    }
}
