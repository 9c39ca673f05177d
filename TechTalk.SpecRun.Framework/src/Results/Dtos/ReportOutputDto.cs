/*
 * Serializable holder for the path and file name of one generated report.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    public class ReportOutputDto
    {
        public string ReportPathAndFileName { get; set; }
    }
}
