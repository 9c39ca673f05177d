/*
 * Adds to a test thread's result its id, machine name, start and end times and thread error.
 */
using System;

namespace TechTalk.SpecRun.Framework.Results.Dtos {

    public partial class TestThreadResultDto {
        public int ThreadId { get; set; }

        public string MachineName { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public Exception TestThreadError { get; set; }
    }
}
