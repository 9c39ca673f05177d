/*
 * Serializable record of one run of a test item: the thread it ran on, its schedule and execution
 * order, its start and end times, and its node result.
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using System;

    public class TestItemExecutionResultDto
    {
        public int TestItemExecutionIndex { get; set; }
        public int ThreadId { get; set; }
        public int ScheduleOrder { get; set; }
        public int ExecutionOrder { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public TestNodeResultDto Result { get; set; }
    }
}
