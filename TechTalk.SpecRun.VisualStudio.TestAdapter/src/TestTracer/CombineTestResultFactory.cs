using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.TestTracer
{
    /// <summary>
    /// Gives each run a result combiner built from its VsTest settings.
    /// </summary>
    public class CombineTestResultFactory : ICombineTestResultFactory
    {
        public CombineTestResult NewFromTestSettings(VSTestSettings settings) => new CombineTestResult(settings);
    }
}
