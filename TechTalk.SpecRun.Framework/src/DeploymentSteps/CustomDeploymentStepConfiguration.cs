/*
 * Holds a custom step as a type name and an arguments string, both kept as raw text from the
 * Custom element's attributes.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("Custom")]
    public class CustomDeploymentStepConfiguration : DeploymentTransformationStepConfiguration
    {
        [XmlAttribute("type")]
        public string TypeName { get; set; }

        [XmlAttribute("arguments")]
        public string Arguments { get; set; }
    }
}
