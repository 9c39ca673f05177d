namespace TechTalk.SpecRun
{
    /// <summary>
    /// Interface to get the full path to the requested assembly.
    /// </summary>
    public interface ITestAssemblyFullPathProvider
    {
        /// <summary>
        /// Gets full path to requested assembly.
        /// </summary>
        string GetTestAssemblyFullPath();
    }
}
