/*
 * Read-only holder for the remote runner's process id and the callback and logger ports passed to
 * the executor.
 */
namespace TechTalk.SpecRun.Framework
{
    public class RemoteRunnerInfo
    {
        public RemoteRunnerInfo(int pid, ushort callbackPort, ushort loggerPort)
        {
            Pid = pid;
            LoggerPort = loggerPort;
            CallbackPort = callbackPort;
        }

        public int Pid { get; }
        public ushort CallbackPort { get; }
        public ushort LoggerPort { get; }
    }
}
