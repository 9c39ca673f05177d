using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TechTalk.SpecFlow.Plus.RPC;
using TechTalk.SpecRun.Framework;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;
using TechTalk.SpecRun.Framework.Messages;
using TechTalk.SpecRun.Framework.TaskExecutors;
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

        [Fact]
        public void An_executor_chain_without_executors_crosses_the_wire()
        {
            var json = JsonConvert.SerializeObject(new ChainedTaskExecutor());

            Assert.Empty(JsonConvert.DeserializeObject<ChainedTaskExecutor>(json).InnerExecutors);
        }

        [Fact]
        public void A_named_pipe_server_disposed_before_a_client_connects_ends_its_wait_quietly()
        {
            var waitEnded = new ManualResetEventSlim();
            var server = new Server("specrun-tests-" + Guid.NewGuid().ToString("N"), new object(), _ => waitEnded.Set());
            server.StartInBackground(_ => { });

            server.Dispose();

            Assert.True(waitEnded.Wait(TimeSpan.FromSeconds(10)));
            Thread.Sleep(500); // an exception past the wait would end the whole test process here
        }
    }
}
