namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    /// <summary>
    /// One test thread: where it ran, when, and any error it raised.
    /// </summary>
    public partial class TestThreadResultDto
    {
    }
}
