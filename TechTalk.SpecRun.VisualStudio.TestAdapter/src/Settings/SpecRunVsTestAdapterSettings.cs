namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Settings
{
    /// <summary>
    /// The adapter's part of the run settings: the test profile (SpecRun/Profile, a path relative
    /// to the test assembly's folder) and vstest's results folder (RunConfiguration/ResultsDirectory),
    /// which becomes the output folder of a profile that names none.
    /// </summary>
    public class SpecRunVsTestAdapterSettings
    {
        public string TestProfile { get; set; }
        public string ResultsDirectory { get; set; }
    }
}
