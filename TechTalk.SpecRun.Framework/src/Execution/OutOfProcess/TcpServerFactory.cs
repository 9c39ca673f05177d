using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecFlow.Plus.RPC;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// Each server gets a free port of 127.0.0.1, returned through the out parameter for the other
    /// side to connect to.
    /// </summary>
    public interface IServerFactory
    {
        IRpcServer CreateExecutorServer(OutOfProcessTestAssemblyExecutorReceiver receiver, out ushort port);
        IRpcServer CreateLoggerServer(IOutOfProcessLogger logger, out ushort port);
        IRpcServer CreateCallbackServer(IOutOfProcessTestAssemblyExecutorCallback callback, out ushort port);
    }

    /// <summary>
    /// Each role gets its own RPC server on its own port.
    /// </summary>
    public class TcpServerFactory : IServerFactory
    {
        private readonly IRpcServerFactory _rpcServerFactory;
        private readonly IPortFinder _portFinder;
        private readonly ITestLogger _testLogger;

        public TcpServerFactory(IRpcServerFactory rpcServerFactory, IPortFinder portFinder, ITestLogger testLogger)
        {
            _rpcServerFactory = rpcServerFactory;
            _portFinder = portFinder;
            _testLogger = testLogger;
        }

        public IRpcServer CreateExecutorServer(OutOfProcessTestAssemblyExecutorReceiver receiver, out ushort port)
        {
            return CreateServer(receiver, out port);
        }

        public IRpcServer CreateLoggerServer(IOutOfProcessLogger logger, out ushort port)
        {
            return CreateServer(logger, out port);
        }

        public IRpcServer CreateCallbackServer(IOutOfProcessTestAssemblyExecutorCallback callback, out ushort port)
        {
            return CreateServer(callback, out port);
        }

        private IRpcServer CreateServer(object implementation, out ushort port)
        {
            // All three servers share this path: a port from the port finder, and the test logger
            // for the server's messages.
            port = _portFinder.GetFreePort();
            return _rpcServerFactory.CreateServer(port, implementation, _testLogger.Log);
        }
    }
}
