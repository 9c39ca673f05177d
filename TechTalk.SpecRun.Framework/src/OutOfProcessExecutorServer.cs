/*
 * Wraps an IRpcServer: Open starts it with the message JSON converters attached, and Dispose
 * disposes the server when one was given.
 */
using System;
using StreamJsonRpc;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Messages;

namespace TechTalk.SpecRun.Framework
{
    public class OutOfProcessExecutorServer : IDisposable
    {
        private readonly IRpcServer _rpcServer;

        public OutOfProcessExecutorServer(IRpcServer rpcServer)
        {
            _rpcServer = rpcServer;
        }

        public void Dispose()
        {
            _rpcServer?.Dispose();
        }

        public void Open()
        {
            _rpcServer.Start(JsonConverters.AttachUsedConverters);
        }
    }
}
