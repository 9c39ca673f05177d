using System.IO;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Filtering;

namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// Completes a loaded profile for a run: the base and output folders become full paths (the
    /// output folder defaults to the base folder) and the filters of the profile and its targets
    /// are parsed.
    /// </summary>
    public class TestProfilePreparer : ITestProfilePreparer
    {
        private readonly IFilterExpressionParser _filterExpressionParser;

        public TestProfilePreparer(IFilterExpressionParser filterExpressionParser)
        {
            _filterExpressionParser = filterExpressionParser;
        }

        public void PrepareTestProfile(TestProfile testProfile)
        {
            var settings = testProfile.TestProfileSettings;
            settings.OriginalBaseFolder = settings.BaseFolder;
            settings.BaseFolder = Path.GetFullPath(settings.BaseFolder ?? Directory.GetCurrentDirectory());
            settings.OutputFolder = string.IsNullOrWhiteSpace(settings.OutputFolderSetting)
                ? settings.BaseFolder
                : Path.GetFullPath(Path.Combine(settings.BaseFolder, settings.OutputFolderSetting));

            testProfile.FilterConfiguration.Resolve(_filterExpressionParser);
            foreach (var target in testProfile.Targets)
            {
                target.FilterConfiguration?.Resolve(_filterExpressionParser);
            }
        }
    }
}
