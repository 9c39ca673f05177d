using System;

namespace TechTalk.SpecRun.Framework.Results.Reporting
{
    /// <summary>
    /// A report written for a run.
    /// </summary>
    [Serializable]
    public class ReportOutput
    {
        public string ReportPathAndFileName { get; set; }
    }
}
