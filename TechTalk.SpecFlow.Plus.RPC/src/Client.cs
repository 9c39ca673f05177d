/*
 * Client side of a JSON-RPC link over a local named pipe, paired with the Server that listens
 * under the same pipe name. Connect must run first: it opens the pipe, attaches a JsonRpc to it,
 * passes that to the caller's setup callback and then logs later disconnects through the log
 * action. Both Invoke overloads forward to that JsonRpc, and Dispose releases it and the pipe.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public class Client : IRpcClient
    {
        private readonly string _namedPipeName;
        private readonly Action<string> _logAction;
        private NamedPipeClientStream _namedPipeClientStream;
        private JsonRpc _jsonRpc;

        public Client(string namedPipeName, Action<string> logAction)
        {
            _namedPipeName = namedPipeName;
            _logAction = logAction;
        }

        public void Connect(Action<JsonRpc> afterAttachAction)
        {
            _namedPipeClientStream = new NamedPipeClientStream(".", _namedPipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            // Waits at most 30 seconds (30000 ms) for a server to accept. A TimeoutException from
            // the pipe ends Connect before any JsonRpc exists.
            _namedPipeClientStream.Connect((int)TimeSpan.FromSeconds(30).TotalMilliseconds);
            _jsonRpc = JsonRpc.Attach(_namedPipeClientStream);

            afterAttachAction(_jsonRpc);
            
            _jsonRpc.Disconnected += jsonRpc_Disconnected;

        }

        private void jsonRpc_Disconnected(object sender, JsonRpcDisconnectedEventArgs e)
        {
            _logAction($"RPC Client disconnected, because '{e.Reason}'. {Environment.NewLine}LastMessage: {e.LastMessage}{Environment.NewLine}Description:{e.Description}{Environment.NewLine}Exception:{e.Exception?.ToString() ?? "<none>"}");
        }

        public async Task Invoke(string methodName, params object[] parameters)
        {
            await _jsonRpc.InvokeAsync(methodName, parameters);
        }

        public async Task<T> Invoke<T>(string methodName, params object[] parameters)
        {
            return await _jsonRpc.InvokeAsync<T>(methodName, parameters);
        }

        public void Dispose()
        {
            _jsonRpc?.Dispose();
            _namedPipeClientStream?.Dispose();
        }
    }
}
