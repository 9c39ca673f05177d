using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    /// <summary>
    /// The TCP counterpart of Client: calls the implementation an RpcServer hosts on a port of
    /// 127.0.0.1. A call in flight when the connection is lost ends with an exception.
    /// </summary>
    public class RpcClient : IRpcClient
    {
        private readonly ushort _port;
        private readonly Action<string> _logAction;
        private TcpClient _tcpClient;
        private JsonRpc _jsonRpc;

        public RpcClient(ushort port, Action<string> logAction)
        {
            _port = port;
            _logAction = logAction;
        }

        public void Connect(Action<JsonRpc> afterAttachAction)
        {
            _tcpClient = new TcpClient { NoDelay = true };
            _tcpClient.Connect(IPAddress.Loopback, _port);
            _jsonRpc = new JsonRpc(_tcpClient.GetStream());
            afterAttachAction(_jsonRpc);
            _jsonRpc.Disconnected += (sender, e) => _logAction($"RPC Client on port {_port} disconnected, because '{e.Reason}'. {e.Description}");
            _jsonRpc.StartListening();
        }

        public Task Invoke(string methodName, params object[] parameters)
        {
            return _jsonRpc.InvokeAsync(methodName, parameters);
        }

        public Task<T> Invoke<T>(string methodName, params object[] parameters)
        {
            return _jsonRpc.InvokeAsync<T>(methodName, parameters);
        }

        public void Dispose()
        {
            _jsonRpc?.Dispose();
            _tcpClient?.Dispose();
        }
    }
}
