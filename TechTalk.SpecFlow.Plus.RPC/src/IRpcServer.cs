using System;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    /// <summary>
    /// Hosts one implementation object for one connecting client. The action runs on the attached
    /// JsonRpc (before RpcServer handles any message).
    /// </summary>
    public interface IRpcServer : IDisposable
    {
        void Start(Action<JsonRpc> afterAttachAction);
        void StartInBackground(Action<JsonRpc> afterAttachAction);
    }
}
