/*
 * Holds one environment-variable step: the variable name and its value, both raw strings from the
 * EnvironmentVariable element.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("EnvironmentVariable")]
    public class EnvironmentVariableStepConfiguration : DeploymentTransformationStepConfiguration
    {
        [XmlAttribute("variable")]
        public string Variable { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
