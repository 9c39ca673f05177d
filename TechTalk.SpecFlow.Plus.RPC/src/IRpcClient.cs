using System;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace TechTalk.SpecFlow.Plus.RPC
{
    /// <summary>
    /// Calls the methods of an implementation object hosted by an IRpcServer; Connect must run
    /// before Invoke.
    /// </summary>
    public interface IRpcClient : IDisposable
    {
        void Connect(Action<JsonRpc> afterAttachAction);
        Task Invoke(string methodName, params object[] parameters);
        Task<T> Invoke<T>(string methodName, params object[] parameters);
    }
}
