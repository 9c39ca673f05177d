using System;
using SpecFlow.Plus.Shared.ResultModel;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework.Messages;

namespace TechTalk.SpecRun.Framework
{
    public sealed partial class RemoteRunnerInstance
    {
        /// <summary>
        /// Connects to a server of the runner on 127.0.0.1; a failed connection is a failure naming
        /// the server and the port.
        /// </summary>
        private IResult<IRpcClient> ConnectToRemoteServer(ushort port, string serverName)
        {
            var rpcClient = _clientFactory.CreateClient(port, _testLogger.Log);
            try
            {
                rpcClient.Connect(JsonConverters.AttachUsedConverters);
                return Result<IRpcClient>.Success(rpcClient);
            }
            catch (Exception exception)
            {
                rpcClient.Dispose();
                return Result<IRpcClient>.Failure($"Could not connect to the {serverName} server of the runner on port {port}: {exception.Message}");
            }
        }
    }
}
