using System.Reflection;
using StreamJsonRpc;
using TechTalk.SpecRun.Framework.Remoting;

namespace TechTalk.SpecRun.Framework.Messages
{
    /// <summary>
    /// Both ends of a runner–executor connection attach these before it listens, so assembly and
    /// type references typed by their interfaces read back as the remote reference classes.
    /// </summary>
    public static class JsonConverters
    {
        public static void AttachUsedConverters(JsonRpc jsonRpc)
        {
            // StreamJsonRpc keeps the message handler, and with it the formatter, non-public.
            var messageHandler = (IJsonRpcMessageHandler)typeof(JsonRpc)
                .GetProperty("MessageHandler", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .GetValue(jsonRpc);
            var converters = ((JsonMessageFormatter)messageHandler.Formatter).JsonSerializer.Converters;
            converters.Add(new AssemblyReferenceConverter());
            converters.Add(new TypeReferenceConverter());
        }
    }
}
