using System.IO;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IJsonRpcFactory
    {
        JsonRpc Create(Stream stream, object implementation);
    }

    /// <summary>
    /// The JsonRpc is returned before it listens, so converters can still be attached to it. A
    /// disposable implementation is disposed when the other end disconnects.
    /// </summary>
    public class JsonRpcFactory : IJsonRpcFactory
    {
        public JsonRpc Create(Stream stream, object implementation)
        {
            var jsonRpc = new JsonRpc(stream);
            jsonRpc.AddLocalRpcTarget(implementation, new JsonRpcTargetOptions { DisposeOnDisconnect = true });
            return jsonRpc;
        }
    }
}
