using System;
using System.Collections.Generic;
using System.IO;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    /// <summary>
    /// Where a test assembly's package dependencies are looked for besides its own folder: the NuGet package
    /// folder, NUGET_PACKAGES or else .nuget/packages in the user's home.
    /// </summary>
    public class SpecFlowPlusAdditionalProbingDirectoriesProvider
    {
        public IEnumerable<string> GetAdditionalProbingDirectories()
        {
            var nugetPackages = Environment.GetEnvironmentVariable("NUGET_PACKAGES");
            yield return string.IsNullOrEmpty(nugetPackages)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages")
                : nugetPackages;
        }
    }
}
