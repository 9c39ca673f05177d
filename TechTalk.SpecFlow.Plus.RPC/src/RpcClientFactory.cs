using System;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IRpcClientFactory
    {
        IRpcClient CreateClient(ushort port, Action<string> logAction);
    }

    public class RpcClientFactory : IRpcClientFactory
    {
        /// <summary>
        /// Each call builds a new client for the given port; nothing is cached.
        /// </summary>
        public IRpcClient CreateClient(ushort port, Action<string> logAction)
        {
            return new RpcClient(port, logAction);
        }
    }
}
