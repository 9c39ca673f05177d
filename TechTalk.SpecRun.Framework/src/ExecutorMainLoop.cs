/*
 * Runs an out-of-process test executor: it prints the ports it was given, optionally waits for a
 * debugger, builds a dependency container, connects to the remote runner and then parks the main
 * thread on a shared mutex object. The mutex object and the _testLogger field are shared between
 * Execute and two callbacks: the parent-process watchdog callback and the AppDomain
 * unhandled-exception handler. Both callbacks call ReleaseMutex, and the main thread waits in
 * BlockAtMutex. When the wait ends, the nested using blocks dispose the runner instance, the
 * watchdog and the container in that order.
 */
using System;
using TechTalk.SpecRun.Framework.CommandLineInterface;
using TechTalk.SpecRun.Framework.Execution;
using TechTalk.SpecRun.Framework.FrameworkDependent;
using SpecFlow.Plus.Shared;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Services;

namespace TechTalk.SpecRun.Framework
{

    public class ExecutorMainLoop
    {
        /// <summary>
        /// The same instance is registered into the container, so services resolved from it and the
        /// callbacks here act on one shared object.
        /// </summary>
        private readonly ExecutorMainLoopMutex _executorMainLoopMutex;
        /// <summary>
        /// Stays null until the container resolves it, which is why the unhandled-exception handler
        /// has a Console fallback.
        /// </summary>
        private ITestLogger _testLogger;

        public ExecutorMainLoop()
        {
            _executorMainLoopMutex = new ExecutorMainLoopMutex();
        }

        public int Execute(ExecuteParameters parameters)
        {
            Console.WriteLine($"Callback port: {parameters.CallbackPort}");
            Console.WriteLine($"Logger port: {parameters.LoggerPort}");

            if (parameters.ShouldWaitForDebuggerToAttach)
            {
                Console.WriteLine("Waiting for debugger to attach...");
                DebuggerUtils.WaitForDebuggerToAttach();
            }

            var outOfProcessConsoleAppContainerBuilder = new OutOfProcessConsoleAppContainerBuilder();

            // Hooked before the container is built, so a crash while services are being
            // constructed is still reported, through Console because _testLogger is not set yet.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            var remoteRunnerInfo = new RemoteRunnerInfo(parameters.RemoteRunnerPid, parameters.CallbackPort, parameters.LoggerPort);
            using (var objectContainer = outOfProcessConsoleAppContainerBuilder.BuildContainer(remoteRunnerInfo, _executorMainLoopMutex))
            {
                objectContainer.Resolve<IEnvironmentPreparer>().InitializeEnvironment(parameters.OutputFolder, parameters.UniqueId);

                _testLogger = objectContainer.Resolve<ITestLogger>();
                var logger = objectContainer.Resolve<ILogger>();
                logger.AttachTestLogger(_testLogger);

                using (var parentProcessWatchDog = objectContainer.Resolve<IParentProcessWatchDog>())
                {
                    // The watchdog's timer fires immediately and then periodically, so
                    // ParentProcessExited may run before the connection is made; _testLogger is
                    // already assigned here, which that callback relies on.
                    parentProcessWatchDog.Start(ParentProcessExited);
                    try
                    {
                        using (var remoteRunnerInstance = objectContainer.Resolve<IRemoteRunnerInstance>())
                        {
                            var connectResult = remoteRunnerInstance.ConnectTo(remoteRunnerInfo);
                            // Any result matching neither case, such as a success, falls through
                            // to the wait; ExceptionFailure is tested first so its own exception
                            // is rethrown rather than wrapped.
                            switch (connectResult)
                            {
                                case global::SpecFlow.Plus.Shared.ResultModel.ExceptionFailure exceptionFailure:
                                    logger.Error(exceptionFailure.Exception.ToString());
                                    throw exceptionFailure.Exception;
                                case global::SpecFlow.Plus.Shared.ResultModel.IFailure failure:
                                    logger.Error("Could not connect to the remote runner instance");
                                    throw new InvalidOperationException($"Could not connect to the remote runner instance; {failure}");
                            }

                            _executorMainLoopMutex.BlockAtMutex();

                            _testLogger.Log("Closing executor...");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and rethrown, so it leaves Execute after the using
                        // blocks have disposed the watchdog and the container.
                        logger.Error("Main method of external executor throw exception: " + ex);
                        throw;
                    }
                }
            }

            // Reached only when the wait ends without an exception; failures leave as exceptions
            // instead of a nonzero code.
            return 0;
        }

        /// <summary>
        /// Reports the crash to whichever sink exists, then releases the mutex so a main thread
        /// waiting in BlockAtMutex can proceed to shutdown.
        /// </summary>
        private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string message = "Unhandled Exception in Executor process: " + Environment.NewLine +
                             e.ExceptionObject.ToString();

            if (_testLogger == null)
            {
                Console.WriteLine(message);
            }
            else
            {
                _testLogger.Log(message);
            }

            _executorMainLoopMutex.ReleaseMutex();
        }

        /// <summary>
        /// Invoked on a timer thread by the watchdog once it sees the runner process gone.
        /// </summary>
        private void ParentProcessExited()
        {
            _testLogger.Log("Parent process exited. Closing executor...");
            _executorMainLoopMutex.ReleaseMutex();
        }
    }
}
