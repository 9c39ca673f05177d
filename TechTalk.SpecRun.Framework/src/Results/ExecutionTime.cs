using System;

namespace TechTalk.SpecRun.Framework.Results
{
    /// <summary>
    /// When something started and ended; EndTime stays default while it runs.
    /// </summary>
    [Serializable]
    public class ExecutionTime
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public TimeSpan Duration => EndTime - StartTime;
    }
}
