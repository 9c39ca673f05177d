using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Contains information about a specific target.
    /// </summary>
    public partial class TargetConfiguration
    {
        /// <summary>
        /// Only the name comes from XML; execution model settings are resolved later and not
        /// serialized.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public TargetExecutionModelSettings TargetExecutionModelSettings { get; set; }
    }
}
