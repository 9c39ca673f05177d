/*
 * Holds a single target file name for a RelocateConfigurationFile step, read from the target
 * attribute.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("RelocateConfigurationFile")]
    public class RelocateConfigurationFileStepConfiguration : DeploymentTransformationStepConfiguration
    {
        [XmlAttribute("target")]
        public string TargetFileName { get; set; }
    }
}
