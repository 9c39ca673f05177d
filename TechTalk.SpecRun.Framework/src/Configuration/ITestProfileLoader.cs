/*
 * Gets a TestProfile from one file, from the first existing file of several paths, or as built-in
 * defaults.
 */
using System.Collections.Generic;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public interface ITestProfileLoader
    {
        TestProfile LoadTestProfileFromFile(string filePath);
        TestProfile LoadTestProfileFromFirstExistingFile(IEnumerable<string> filePaths);
        TestProfile LoadDefaultTestProfile();
    }
}
