using System;
using System.Threading.Tasks;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using TechTalk.SpecRun.Framework.Messages;
using Xunit;

namespace SpecRun.Tests
{
    public class RpcTests
    {
        [Fact]
        public async Task The_RPC_factories_carry_one_call_across_the_wire()
        {
            var port = new PortFinder(new IPPropertiesProvider()).GetFreePort();
            var postedPort = new TaskCompletionSource<ushort>();
            var callback = new OutOfProcessTestAssemblyExecutorCallback(null, executorPort => postedPort.SetResult(executorPort));

            using var server = new RpcServerFactory(new RemoteRpcConnectionFactory(new JsonRpcFactory())).CreateServer(port, callback, _ => { });
            server.StartInBackground(JsonConverters.AttachUsedConverters);
            using var client = new RpcClientFactory().CreateClient(port, _ => { });
            client.Connect(JsonConverters.AttachUsedConverters);

            await client.Invoke(nameof(IOutOfProcessTestAssemblyExecutorCallback.PostExecutorPort), (ushort)4711).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(4711, await postedPort.Task);
        }
    }
}
