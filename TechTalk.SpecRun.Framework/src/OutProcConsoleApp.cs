/*
 * Hosts a named-pipe WCF service for IOutProcTestAssemblyExecutor in a helper process, then blocks
 * until the agent process exits or Ctrl+C is pressed. Run opens the host and starts a watchdog
 * timer. The timer callback and the Ctrl+C handler both call CloseProcess, which shares the static
 * fields with Run and releases its wait so the host is closed.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using System.Threading;

namespace TechTalk.SpecRun.Framework
{
    public static class OutProcConsoleApp
    {
        /// <summary>
        /// 24 * 60 = 1440 minutes, so one pipe call may run up to a day before the binding times
        /// out.
        /// </summary>
        private const int TESTRUN_TIMEOUT_MINUTES = 24 * 60;

        private static ManualResetEvent closingEvent;
        private static Timer watchDogTimer;

        public static void Run(string[] args, Type executorSinkType = null)
        {
            if (args == null || args.Length < 3)
            {
                Console.WriteLine("This tool is used internally by SpecRun.");
                return;
            }

            // int.Parse throws on a non-numeric id, so no service is hosted.
            int agentProcessId = int.Parse(args[0], CultureInfo.InvariantCulture);
            string basePath = args[1];
            string testAssemblyPath = args[2];
            bool waitForDebugger = args.Length >=4 && args[3].Equals("debug", StringComparison.InvariantCultureIgnoreCase);

            EnvironmentUtils.InitEnvironment(testAssemblyPath, basePath);

            if (waitForDebugger)
                DebuggerUtils.WaitForDebuggerToAttach();

            string serviceName = string.Format("SpecRun.Executor.{0}", Process.GetCurrentProcess().Id);

            executorSinkType = executorSinkType ?? typeof(OutProcTestAssemblyExecutorSink);

            using (ServiceHost serviceHost = new ServiceHost(executorSinkType, new Uri("net.pipe://localhost/" + serviceName)))
            {
                serviceHost.AddServiceEndpoint(
                    typeof (IOutProcTestAssemblyExecutor),
                    new NetNamedPipeBinding()
                    {
                        MaxReceivedMessageSize = Int32.MaxValue,
                        ReceiveTimeout = TimeSpan.FromMinutes(TESTRUN_TIMEOUT_MINUTES),
                        SendTimeout = TimeSpan.FromMinutes(TESTRUN_TIMEOUT_MINUTES)
                    },
                    "TestAssemblyExecutor");
                serviceHost.Open();

                // The event is created before the timer, because the timer's first callback runs
                // immediately and may call CloseProcess, which sets this event.
                closingEvent = new ManualResetEvent(false);
                watchDogTimer = new Timer(state => 
                {
                    if (IsProcessExited(agentProcessId))
                    {
                        Console.WriteLine("Parent process exited. Closing...");
                        CloseProcess();
                    }
                }, null, 0, 5000);

                Console.WriteLine("SpecRun TestAssemblyExecutor service is available. Press Ctrl+C to exit.");
                Console.CancelKeyPress += (sender, eventArgs) =>
                                              {
                                                  CloseProcess();
                                                  // Setting Cancel keeps the process alive, so Run can
                                                  // close the host normally.
                                                  eventArgs.Cancel = true;
                                              };
                closingEvent.WaitOne();

                Console.WriteLine("Closing...");
                serviceHost.Close();
            }
        }

        private static bool IsProcessExited(int processId)
        {
            try
            {
                return Process.GetProcessById(processId).HasExited;
            }
            catch (Exception)
            {
                // Any lookup failure, such as an id that no longer exists, counts as exited.
                return true;
            }
        }

        private static void CloseProcess()
        {
            // Taken and cleared in one step, as the timer and the Ctrl+C handler may both get here.
            Interlocked.Exchange(ref watchDogTimer, null)?.Dispose();
            closingEvent.Set();
        }
    }
}
