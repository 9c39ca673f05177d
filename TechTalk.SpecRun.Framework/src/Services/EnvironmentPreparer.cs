using SpecFlow.Plus.Shared.Services;

namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// Creates the run's output folder, so the log, the report and the executors can write there.
    /// </summary>
    public class EnvironmentPreparer : IEnvironmentPreparer
    {
        private readonly IFileSystemService _fileSystemService;

        public EnvironmentPreparer(IFileSystemService fileSystemService)
        {
            _fileSystemService = fileSystemService;
        }

        public void InitializeEnvironment(string outputFolder, string uniqueId)
        {
            if (!string.IsNullOrWhiteSpace(outputFolder) && !_fileSystemService.FolderExists(outputFolder))
            {
                _fileSystemService.CreateFolder(outputFolder);
            }
        }
    }
}
