using System.IO;

namespace SpecFlow.Plus.Runner.Reporting.ReportConfiguration
{
    public class ReportOutputFilenameGenerator : IReportOutputFilenameGenerator
    {
        /// <summary>
        /// A relative name is taken from the output folder (the current folder when none); a rooted
        /// one stands as it is.
        /// </summary>
        public string Get(string outputFolder, string outputName)
        {
            return Path.GetFullPath(Path.Combine(outputFolder ?? Directory.GetCurrentDirectory(), outputName));
        }
    }
}
