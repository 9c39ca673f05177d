namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Per test thread it keeps only the test class instance in use.
    /// </summary>
    public class TestThreadExecutionContext : ITestThreadExecutionContext
    {
        public object TestInstance { get; set; }
    }
}
