/*
 * Run-wide settings for dry-run mode and extra environment variables; the dictionary has no
 * default and may be null.
 */
using System;
using System.Collections.Generic;

namespace TechTalk.SpecRun.Framework
{
    [Serializable]
    public class TestExecutionConfiguration
    {
        public bool IsDryRun { get; set; }

        public Dictionary<string, string> CustomEnvironmentVariables { get; set; }
    }
}
