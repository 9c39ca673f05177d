/*
 * An immutable pair of port numbers fixed at construction; the constructor takes the logger port
 * first, then the callback port.
 */
namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    public class ExternalExecutorPortInfo
    {
        public ExternalExecutorPortInfo(ushort loggerPort, ushort callbackPort)
        {
            LoggerPort = loggerPort;
            CallbackPort = callbackPort;
        }

        public ushort LoggerPort { get; }
        public ushort CallbackPort { get; }
    }
}
