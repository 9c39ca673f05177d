using CommandLine;

namespace TechTalk.SpecRun.Framework.CommandLineInterface
{
    /// <summary>
    /// The command line the runner starts an executor program with: its own process id and the
    /// ports of its logger and callback servers.
    /// </summary>
    public class ExecuteParameters
    {
        [Option("remoteRunnerPid", Required = true)]
        public int RemoteRunnerPid { get; set; }

        [Option("callbackPort", Required = true)]
        public ushort CallbackPort { get; set; }

        [Option("loggerPort", Required = true)]
        public ushort LoggerPort { get; set; }

        [Option("outputFolder")]
        public string OutputFolder { get; set; }

        [Option("uniqueId")]
        public string UniqueId { get; set; }

        [Option("debug")]
        public bool ShouldWaitForDebuggerToAttach { get; set; }
    }
}
