using System;
using TechTalk.SpecFlow.Plus.RPC;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The client is returned unconnected; its Connect reaches the server on the port of 127.0.0.1.
    /// </summary>
    public interface IClientFactory
    {
        IRpcClient CreateClient(ushort port, Action<string> logAction);
    }

    public class TcpClientFactory : IClientFactory
    {
        private readonly IRpcClientFactory _rpcClientFactory;

        public TcpClientFactory(IRpcClientFactory rpcClientFactory)
        {
            _rpcClientFactory = rpcClientFactory;
        }

        public IRpcClient CreateClient(ushort port, Action<string> logAction)
        {
            return _rpcClientFactory.CreateClient(port, logAction);
        }
    }
}
