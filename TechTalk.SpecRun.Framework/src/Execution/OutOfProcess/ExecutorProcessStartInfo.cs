/*
 * A mutable bag of values (runtime version, platform, two UInt16 ports, an identifier, directory
 * strings and two flags) with no logic of its own, so callers set and read each property freely.
 */
using System;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    public class ExecutorProcessStartInfo
    {
        public ClrVersion ClrVersion { get; set; }
        public Platform Platform { get; set; }

        public UInt16 CallbackPort { get; set; }
        public UInt16 LoggerPort { get; set; }
        
        public string SpecRunUniqueId { get; set; }
        public string NuGetProbingDirectories { get; set; }
        public string WorkingDirectory { get; set; }
        public Boolean IsDebugMode { get; set; }
        public Boolean ResolveExecutorFullPath { get; set; }
    }
}
