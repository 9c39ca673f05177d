using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    /// <summary>
    /// The TCP counterpart of Server: hosts the implementation on a port of 127.0.0.1 for the first
    /// client that connects.
    /// </summary>
    public class RpcServer : IRpcServer
    {
        private readonly ushort _port;
        private readonly object _implementation;
        private readonly IRemoteRpcConnectionFactory _remoteRpcConnectionFactory;
        private readonly Action<string> _logAction;
        private readonly TcpListener _listener;
        private JsonRpc _jsonRpc;

        public RpcServer(ushort port, object implementation, IRemoteRpcConnectionFactory remoteRpcConnectionFactory, Action<string> logAction)
        {
            _port = port;
            _implementation = implementation;
            _remoteRpcConnectionFactory = remoteRpcConnectionFactory;
            _logAction = logAction;
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>
        /// Blocks the calling thread until a client connects.
        /// </summary>
        public void Start(Action<JsonRpc> afterAttachAction)
        {
            _listener.Start();
            Attach(_listener.AcceptTcpClient(), afterAttachAction);
        }

        /// <summary>
        /// The port listens when this returns, so it can be handed to the client at once; the
        /// client is accepted in the background.
        /// </summary>
        public void StartInBackground(Action<JsonRpc> afterAttachAction)
        {
            _listener.Start();
            _listener.AcceptTcpClientAsync().ContinueWith(accept =>
            {
                if (accept.Status != TaskStatus.RanToCompletion)
                {
                    _logAction($"waiting for connection on port {_port} ended: {accept.Exception?.GetBaseException().Message}");
                    return;
                }

                Attach(accept.Result, afterAttachAction);
            });
        }

        private void Attach(TcpClient tcpClient, Action<JsonRpc> afterAttachAction)
        {
            _jsonRpc = _remoteRpcConnectionFactory.CreateConnection(tcpClient, _implementation);
            afterAttachAction(_jsonRpc);
            _jsonRpc.Disconnected += (sender, e) => _logAction($"RPC Server on port {_port} disconnected, because '{e.Reason}'. {e.Description}");
            _jsonRpc.StartListening();
        }

        public void Dispose()
        {
            _jsonRpc?.Dispose();
            _listener.Stop();
        }
    }
}
