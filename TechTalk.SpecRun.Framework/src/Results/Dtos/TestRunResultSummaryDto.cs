namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    /// <summary>
    /// Counts per result type, plus any framework error raised during the run.
    /// </summary>
    public partial class TestRunResultSummaryDto
    {
    }
}
