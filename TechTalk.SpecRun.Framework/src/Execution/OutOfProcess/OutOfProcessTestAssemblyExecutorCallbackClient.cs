using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// Calls the runner's callback server; each call waits for the runner's answer.
    /// </summary>
    public class OutOfProcessTestAssemblyExecutorCallbackClient : IOutOfProcessTestAssemblyExecutorCallback
    {
        private readonly IRpcClient _rpcClient;

        public OutOfProcessTestAssemblyExecutorCallbackClient(IRpcClient rpcClient)
        {
            _rpcClient = rpcClient;
        }

        /// <summary>
        /// The method name sent is the member's own name through nameof, so the server must expose
        /// a method of that exact name. Renaming a member here changes what is called.
        /// </summary>
        public TestExecutionId GetNextTest(int threadId) => Invoke<TestExecutionId>(nameof(GetNextTest), threadId);
        public TestSuite GetTestSuite() => Invoke<TestSuite>(nameof(GetTestSuite));
        public void PostExecutorPort(ushort port) => Invoke(nameof(PostExecutorPort), port);
        public void RegisterTestItemStart(TestExecutionId testExecutionId, int threadId) => Invoke(nameof(RegisterTestItemStart), testExecutionId, threadId);

        public void RegisterTestItemPreliminaryResult(TestExecutionId testExecutionId, int threadId, TestNodeResultType preliminaryTestResult) =>
            Invoke(nameof(RegisterTestItemPreliminaryResult), testExecutionId, threadId, preliminaryTestResult);

        public void RegisterTestItemResult(TestExecutionId testExecutionId, TestNodeResult testNodeResult) => Invoke(nameof(RegisterTestItemResult), testExecutionId, testNodeResult);
        public void RegisterThreadStart(int threadId, string machineName) => Invoke(nameof(RegisterThreadStart), threadId, machineName);
        public void RegisterThreadFinish(int threadId) => Invoke(nameof(RegisterThreadFinish), threadId);
        public void ThreadCancelled(int threadId) => Invoke(nameof(ThreadCancelled), threadId);
        public bool GetIsCancelled() => Invoke<bool>(nameof(GetIsCancelled));

        /// <summary>
        /// Blocks the calling thread until the runner answers. GetAwaiter().GetResult() rethrows
        /// the call's own exception rather than an AggregateException.
        /// </summary>
        private void Invoke(string methodName, params object[] parameters)
        {
            _rpcClient.Invoke(methodName, parameters).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Blocks in the same way, and returns the runner's answer deserialized as T.
        /// </summary>
        private T Invoke<T>(string methodName, params object[] parameters)
        {
            return _rpcClient.Invoke<T>(methodName, parameters).GetAwaiter().GetResult();
        }
    }
}
