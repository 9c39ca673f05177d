/*
 * Creates a combined test result set up from the given test settings.
 */
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer
{
    public interface ICombineTestResultFactory
    {
        CombineTestResult NewFromTestSettings(VSTestSettings settings);
    }
}
