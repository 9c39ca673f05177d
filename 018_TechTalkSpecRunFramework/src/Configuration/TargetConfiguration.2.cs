using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Contains information about a specific target.
    /// </summary>
    [Serializable]
    public class TargetConfiguration
    {
        /// <summary>
        /// Only the name comes from XML; execution model settings are resolved later and not
        /// serialized.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public TargetExecutionModelSettings TargetExecutionModelSettings { get; set; }
    }
}
