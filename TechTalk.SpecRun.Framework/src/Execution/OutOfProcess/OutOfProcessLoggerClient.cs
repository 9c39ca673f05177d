using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecFlow.Plus.RPC;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The executor's test logger: each line goes to the logger server of the runner, in order.
    /// </summary>
    public class OutOfProcessLoggerClient : TestLogger
    {
        private readonly IRpcClient _rpcClient;

        public OutOfProcessLoggerClient(IRpcClient rpcClient, ITimeService timeService) : base(timeService)
        {
            _rpcClient = rpcClient;
        }

        public override void LogInternal(string message)
        {
            _rpcClient.Invoke(nameof(IOutOfProcessLogger.Log), message).GetAwaiter().GetResult();
        }
    }
}
