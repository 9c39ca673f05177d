using System;
using System.Collections.Generic;
using System.Linq;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IPortFinder
    {
        ushort GetFreePort();
    }

    /// <summary>
    /// Picks at random a port of the dynamic range (49152–65535) that no TCP listener or connection
    /// uses, so runner threads and executors starting together seldom pick the same one.
    /// </summary>
    public class PortFinder : IPortFinder
    {
        private static readonly Random Random = new Random();
        private readonly IIPPropertiesProvider _ipPropertiesProvider;

        public PortFinder(IIPPropertiesProvider ipPropertiesProvider)
        {
            _ipPropertiesProvider = ipPropertiesProvider;
        }

        public ushort GetFreePort()
        {
            var ipGlobalProperties = _ipPropertiesProvider.GetIPGlobalProperties();
            var usedPorts = new HashSet<int>(ipGlobalProperties.GetActiveTcpListeners().Select(endPoint => endPoint.Port)
                .Concat(ipGlobalProperties.GetActiveTcpConnections().Select(connection => connection.LocalEndPoint.Port)));

            while (true)
            {
                int port;
                lock (Random)
                {
                    port = Random.Next(49152, 65536);
                }

                if (!usedPorts.Contains(port))
                {
                    return (ushort)port;
                }
            }
        }
    }
}
