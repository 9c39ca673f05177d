/*
 * A disposable executor addressed by thread id. Initialize receives a remote assembly reference,
 * assembly and config paths, an apartment state, the execution configuration and a target name.
 * RunTests takes a thread state and returns one.
 */
using System;
using System.Threading;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework
{
    public interface IOutOfProcessTestAssemblyExecutor : IDisposable
    {
        void Initialize(int threadId, RemoteAssemblyReference assemblyReference, string testAssemblyFullPath, string testAssemblyConfigFilePath, ApartmentState apartmentState, TestExecutionConfiguration testExecutionConfiguration, string target);
        TestThreadState RunTests(TestThreadState testThreadState);
        void DeInitialize();
    }
}
