using System;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IRpcServerFactory
    {
        IRpcServer CreateServer(ushort port, object implementation, Action<string> logAction);
    }

    public class RpcServerFactory : IRpcServerFactory
    {
        private readonly IRemoteRpcConnectionFactory _remoteRpcConnectionFactory;

        public RpcServerFactory(IRemoteRpcConnectionFactory remoteRpcConnectionFactory)
        {
            _remoteRpcConnectionFactory = remoteRpcConnectionFactory;
        }

        /// <summary>
        /// Each call builds a new server. Every server shares the one connection factory given to
        /// this factory, and the implementation object is passed through unchanged.
        /// </summary>
        public IRpcServer CreateServer(ushort port, object implementation, Action<string> logAction)
        {
            return new RpcServer(port, implementation, _remoteRpcConnectionFactory, logAction);
        }
    }
}
