/*
 * Holds the callback and logger port numbers given at construction and exposes them read-only.
 */
using System.Dynamic;
using System.Numerics;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;

namespace TechTalk.SpecRun.Framework
{
    public class RunnerPortInfoProvider: IRunnerPortInfoProvider
    {
      
        public ushort CallbackPort { get; }

        public ushort LoggerPort { get; }

        /// <summary>
        /// Both ports are stored as given; ushort keeps each within 0–65535.
        /// </summary>
        public RunnerPortInfoProvider(ushort callbackPort, ushort loggerPort)
        {
            CallbackPort = callbackPort;
            LoggerPort = loggerPort;
        }
    }
}
