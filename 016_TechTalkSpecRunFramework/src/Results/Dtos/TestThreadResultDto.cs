namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System;

    /// <summary>
    /// One test thread: where it ran, when, and any error it raised.
    /// </summary>
    public class TestThreadResultDto
    {
        public int ThreadId { get; set; }
        public string MachineName { get; set; }
        public Exception TestThreadError { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
