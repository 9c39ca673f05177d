using System;
using System.Collections.Generic;
using System.IO;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// What the deployment steps of one test thread work with. Parameters in text are
    /// %TestThreadId%, %BaseFolder%, %OutputFolder% and the environment variables.
    /// </summary>
    public class DeploymentContext : IDeploymentContext
    {
        public DeploymentContext(int testThreadId, string baseFolder, string outputFolder, string testAssemblyPath)
        {
            TestThreadId = testThreadId;
            BaseFolder = baseFolder;
            OutputFolder = outputFolder;
            BaseFolderRelativeTestAssemblyPath = testAssemblyPath == null ? null : GetRelativePath(baseFolder, testAssemblyPath);
        }

        public int TestThreadId { get; }
        public string BaseFolder { get; set; }
        public string OutputFolder { get; }

        /// <summary>
        /// The full path of the test assembly; it moves with the base folder (a relocation step
        /// changes that).
        /// </summary>
        public string TestAssemblyPath => BaseFolderRelativeTestAssemblyPath == null ? null : Path.GetFullPath(Path.Combine(BaseFolder, BaseFolderRelativeTestAssemblyPath));

        public string BaseFolderRelativeTestAssemblyPath { get; }

        public Dictionary<object, object> CustomData { get; } = new Dictionary<object, object>();

        public string ResolveParameters(string text)
        {
            if (text == null)
            {
                return null;
            }

            return Environment.ExpandEnvironmentVariables(text
                .Replace("%TestThreadId%", TestThreadId.ToString())
                .Replace("%BaseFolder%", BaseFolder)
                .Replace("%OutputFolder%", OutputFolder));
        }

        public string GetFullPath(string path)
        {
            return Path.GetFullPath(Path.Combine(BaseFolder, ResolveParameters(path)));
        }

        private static string GetRelativePath(string folder, string path)
        {
            var folderUri = new Uri(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            var relativeUri = folderUri.MakeRelativeUri(new Uri(Path.GetFullPath(path)));
            return Uri.UnescapeDataString(relativeUri.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
