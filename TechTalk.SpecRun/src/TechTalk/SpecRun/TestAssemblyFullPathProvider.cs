namespace TechTalk.SpecRun
{
    /// <summary>
    /// Provides the full path to the requested assembly.
    /// </summary>
    public class TestAssemblyFullPathProvider : ITestAssemblyFullPathProvider
    {
        /// <summary>
        /// Returned as given, never resolved or checked here; callers are expected to pass a full
        /// path.
        /// </summary>
        private readonly string _testSource;

        public TestAssemblyFullPathProvider(string testSource)
        {
            _testSource = testSource;
        }

        /// <summary>
        /// Gets full path to requested assembly.
        /// </summary>
        public string GetTestAssemblyFullPath()
        {
            return _testSource;
        }
    }
}
