using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Controls whether results are published to a server and at which address.
    /// </summary>
    [Serializable]
    public class ServerSettings
    {
        /// <summary>
        /// Whether the test results should be published to the server
        /// </summary>
        [XmlAttribute("publishResults")]
        public bool PublishResults { get; set; }

        /// <summary>
        /// The URL of the server, e.g. http://localhost:3050
        /// </summary>
        [XmlAttribute("serverUrl")]
        public string ServerUrl { get; set; }
    }
}
