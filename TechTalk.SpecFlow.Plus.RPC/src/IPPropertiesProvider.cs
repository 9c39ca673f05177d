using System.Net.NetworkInformation;

namespace TechTalk.SpecFlow.Plus.RPC
{
    public interface IIPPropertiesProvider
    {
        IPGlobalProperties GetIPGlobalProperties();
    }

    /// <summary>
    /// The machine's TCP listeners and connections, as the operating system reports them.
    /// </summary>
    public class IPPropertiesProvider : IIPPropertiesProvider
    {
        public IPGlobalProperties GetIPGlobalProperties()
        {
            return IPGlobalProperties.GetIPGlobalProperties();
        }
    }
}
