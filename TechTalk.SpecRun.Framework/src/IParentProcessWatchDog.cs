using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Calls the action once the runner process that started this executor has exited.
    /// </summary>
    public interface IParentProcessWatchDog : IDisposable
    {
        void Start(Action onParentProcessExited);
    }
}
