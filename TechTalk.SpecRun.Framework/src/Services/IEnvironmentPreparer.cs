namespace TechTalk.SpecRun.Framework.Services
{
    public interface IEnvironmentPreparer
    {
        /// <summary>
        /// Prepares the process for a run whose output goes to the given folder.
        /// </summary>
        void InitializeEnvironment(string outputFolder, string uniqueId);
    }
}
