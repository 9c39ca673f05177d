using System.Net.Sockets;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IRemoteRpcConnectionFactory
    {
        JsonRpc CreateConnection(TcpClient tcpClient, object implementation);
    }

    /// <summary>
    /// Serves the implementation to an accepted TCP client; the JsonRpc owns the client's stream.
    /// </summary>
    public class RemoteRpcConnectionFactory : IRemoteRpcConnectionFactory
    {
        private readonly IJsonRpcFactory _jsonRpcFactory;

        public RemoteRpcConnectionFactory(IJsonRpcFactory jsonRpcFactory)
        {
            _jsonRpcFactory = jsonRpcFactory;
        }

        public JsonRpc CreateConnection(TcpClient tcpClient, object implementation)
        {
            // Small request and reply messages are sent at once instead of waiting to be coalesced.
            tcpClient.NoDelay = true;
            return _jsonRpcFactory.Create(tcpClient.GetStream(), implementation);
        }
    }
}
