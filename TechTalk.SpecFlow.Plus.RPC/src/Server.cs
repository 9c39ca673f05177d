/*
 * Server side of a JSON-RPC link over a named pipe. It waits for a client on the pipe name, then
 * dispatches incoming calls to the implementation object's methods. Start waits on the calling
 * thread, while StartInBackground returns at once and attaches on the thread that completes the
 * wait. Both pass the new JsonRpc to the setup callback. Dispose releases the JsonRpc and the
 * pipe, and disposing before a client arrives ends a background wait.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Net.Sockets;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public class Server : IRpcServer
    {
        private readonly string _namedPipeName;
        private readonly object _implementation;
        private readonly Action<string> _logAction;

        private JsonRpc _jsonRpc;

        private NamedPipeServerStream _stream;

        public Server(string namedPipeName, object implementation, Action<string> logAction)
        {
            _namedPipeName = namedPipeName;
            _implementation = implementation;
            _logAction = logAction;
        }

        public void Start(Action<JsonRpc> afterAttachAction)
        {
            _stream = CreateStream();

            // Blocks the calling thread, with no timeout, until a client connects.
            _stream.WaitForConnection();

            _jsonRpc = JsonRpc.Attach(_stream, _implementation);

            afterAttachAction(_jsonRpc);

            _jsonRpc.Disconnected += JsonRpcOnDisconnected;
        }

        private void JsonRpcOnDisconnected(object sender, JsonRpcDisconnectedEventArgs e)
        {
            _logAction($"RPC Server disconnected, because '{e.Reason}'. {Environment.NewLine}LastMessage: {e.LastMessage}{Environment.NewLine}Description:{e.Description}{Environment.NewLine}Exception:{e.Exception?.ToString() ?? "<none>"}");
        }

        private NamedPipeServerStream CreateStream()
        {
            // MaxAllowedServerInstances lets several servers listen under the same pipe name at
            // once, each serving one client. Byte mode passes JsonRpc's stream framing through
            // unchanged.
            return new NamedPipeServerStream(_namedPipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        public void StartInBackground(Action<JsonRpc> afterAttachAction)
        {
            _stream = CreateStream();

            _stream.BeginWaitForConnection(ar =>
             {
                 _logAction($"waiting for Connection of {_namedPipeName} ended");

                 try
                 {
                     _stream.EndWaitForConnection(ar);
                 }
                 catch (Exception e) when (e is ObjectDisposedException || e is IOException || e is SocketException)
                 {
                     // The server was disposed before a client connected (off Windows the cancelled
                     // accept can also end in a SocketException); on this thread-pool thread the
                     // exception would end the process.
                     _logAction($"no client connected to {_namedPipeName}: {e.Message}");
                     return;
                 }

                 // Runs on the thread-pool thread that completed the wait, so afterAttachAction
                 // also runs there and not on the thread that called StartInBackground.
                 _jsonRpc = JsonRpc.Attach(_stream, _implementation);

                 afterAttachAction(_jsonRpc);

             }, null);
        }

        public void Dispose()
        {
            _jsonRpc?.Dispose();
            _stream?.Dispose();
        }
    }
}
