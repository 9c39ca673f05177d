using System;

namespace TechTalk.SpecRun.Framework.Results.Reporting
{
    /// <summary>
    /// A report written for a run.
    /// </summary>
    [Serializable]
    public class ReportOutput
    {
        /// <summary>
        /// The report program prints this before the path of each report it wrote, one a line; the
        /// runner reads the paths back from its output.
        /// </summary>
        public const string ReportFileGeneratedMessage = "Report file generated: ";

        public string ReportPathAndFileName { get; set; }
    }
}
