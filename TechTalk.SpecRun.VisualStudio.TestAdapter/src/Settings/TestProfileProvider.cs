using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.Adapter;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Settings
{
    /// <summary>
    /// The profile of a test assembly is the first existing of: the one the run settings name,
    /// "&lt;assembly file&gt;.srprofile", "VisualStudio.srprofile" and "Default.srprofile" in the
    /// assembly's folder; else the built-in default. It runs that assembly alone, from its folder
    /// unless the profile sets a base folder.
    /// </summary>
    public class TestProfileProvider : ITestProfileProvider
    {
        private readonly ITestProfileLoader _testProfileLoader;

        public TestProfileProvider(ITestProfileLoader testProfileLoader)
        {
            _testProfileLoader = testProfileLoader;
        }

        public SpecRunVsTestAdapterSettings GetSettings(IDiscoveryContext discoveryContext)
        {
            // The context or its run settings may be missing; then neither a profile name nor a
            // results folder is set.
            var settingsXml = discoveryContext?.RunSettings?.SettingsXml;
            // Blank settings count as none. Malformed XML throws from Parse.
            var runSettings = string.IsNullOrWhiteSpace(settingsXml) ? null : XElement.Parse(settingsXml);
            return new SpecRunVsTestAdapterSettings
            {
                TestProfile = runSettings?.Element("SpecRun")?.Element("Profile")?.Value,
                ResultsDirectory = runSettings?.Element("RunConfiguration")?.Element("ResultsDirectory")?.Value
            };
        }

        public TestProfile GetTestProfile(string testAssemblyPath, ITestingContext testingContext)
        {
            var testAssemblyFullPath = Path.GetFullPath(testAssemblyPath);
            var folder = Path.GetDirectoryName(testAssemblyFullPath);
            // A null or blank profile setting drops out of the list. For bin\Tests.dll the next
            // candidates are bin\Tests.dll.srprofile, then bin\VisualStudio.srprofile. A rooted
            // profile path is kept as it is by Path.Combine.
            var candidates = new[] { testingContext.Settings.TestProfile, Path.GetFileName(testAssemblyFullPath) + ".srprofile", "VisualStudio.srprofile", "Default.srprofile" }
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .Select(name => Path.Combine(folder, name));
            var testProfile = _testProfileLoader.LoadTestProfileFromFirstExistingFile(candidates) ?? _testProfileLoader.LoadDefaultTestProfile();

            var profileSettings = testProfile.TestProfileSettings;
            // A relative base folder is taken from the assembly's folder: folder C:\w\bin with
            // base ..\src gives C:\w\src.
            profileSettings.BaseFolder = profileSettings.BaseFolder == null ? folder : Path.GetFullPath(Path.Combine(folder, profileSettings.BaseFolder));
            // The profile's own output folder wins. The run settings' results directory is only
            // the fallback, and it may be null too.
            profileSettings.OutputFolderSetting = profileSettings.OutputFolderSetting ?? testingContext.Settings.ResultsDirectory;
            // Any assemblies the profile lists are replaced by this one.
            testProfile.TestAssemblyPaths = new List<string> { testAssemblyFullPath };
            return testProfile;
        }
    }
}
