/*
 * Names one run target and may override its environment, deployment steps and test filter, each
 * read from its own child element.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    [XmlType("Target")]
    public partial class TargetConfiguration
    {
        public TargetConfiguration()
        {
            // Only the filter gets a default instance; Environment and
            // DeploymentTransformationSteps stay null when their elements are absent.
            FilterConfiguration = new FilterConfiguration();
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlElement("Environment")]
        public TestEnvironmentSettings TestEnvironmentSettings { get; set; }

        [XmlElement("DeploymentTransformationSteps")]
        public DeploymentTransformationSteps DeploymentTransformationSteps { get; set; }

        [XmlElement("Filter")]
        public FilterConfiguration FilterConfiguration { get; set; }
    }
}
