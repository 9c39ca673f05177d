/*
 * Polls the remote runner's process from a timer and calls back once that process is found to have
 * exited. Start creates the timer and then stores the callback; Dispose stops polling.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace TechTalk.SpecRun.Framework
{
    public class ParentProcessWatchDog : IParentProcessWatchDog
    {
        private readonly RemoteRunnerInfo _remoteRunnerInfo;
        private Timer _timer;
        private Action _onParentProcessExited;

        public ParentProcessWatchDog(RemoteRunnerInfo remoteRunnerInfo)
        {
            _remoteRunnerInfo = remoteRunnerInfo;
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }

        public void Start(Action onParentProcessExited)
        {
            _timer = GetProcessWatchDogTimer(_remoteRunnerInfo);
            _onParentProcessExited = onParentProcessExited;
        }

        private Timer GetProcessWatchDogTimer(RemoteRunnerInfo remoteRunnerInfo)
        {
            // Due time 0 means the first check runs at once, possibly before Start stores the
            // callback, in which case the null check skips it. After that it checks every 5000 ms,
            // and it invokes the callback again on each tick while the process stays gone.
            return new Timer(state =>
            {
                if (IsProcessExited(remoteRunnerInfo.Pid))
                {
                    _onParentProcessExited?.Invoke();
                }
            }, null, 0, 5000);
        }

        private bool IsProcessExited(int processId)
        {
            try
            {
                return Process.GetProcessById(processId).HasExited;
            }
            catch (Exception)
            {
                // A failed lookup, for example when no process with that id exists, counts as
                // exited.
                return true;
            }
        }
    }
}
