/*
 * Counterpart of the out-of-process executor interface. Its Initialize receives an execution
 * manager, a general assembly reference and a logger in place of an apartment state.
 */
using System;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework
{
    public interface ITestAssemblyExecutor : IDisposable
    {
		void Initialize(int threadId, ITestExecutionManager executionManager, IAssemblyReference assemblyReference, ITestLogger logger, string testAssemblyFullPath, string testAssemblyConfigFilePath, TestExecutionConfiguration testExecutionConfiguration, string target);
        TestThreadState RunTests(TestThreadState testThreadState);
        void DeInitialize();
    }
}
