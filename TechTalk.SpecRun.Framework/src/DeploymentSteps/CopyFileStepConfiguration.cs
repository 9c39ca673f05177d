/*
 * Holds the settings of a single-file copy step, read from the source, target, targetFolder and
 * deleteOnRestore attributes of a CopyFile element. Nothing is defaulted, so absent strings stay
 * null and DeleteOnRestore stays false.
 */
using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Common.Helper;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [System.Xml.Serialization.XmlType("CopyFile")]
    public class CopyFileStepConfiguration : DeploymentTransformationStepConfiguration
    {
        [System.Xml.Serialization.XmlAttribute("source")]
        public string SourceFileName { get; set; }

        [System.Xml.Serialization.XmlAttribute("target")]
        public string TargetFileName { get; set; }

        [System.Xml.Serialization.XmlAttribute("targetFolder")]
        public string TargetFolder { get; set; }

        [System.Xml.Serialization.XmlAttribute("deleteOnRestore")]
        public bool DeleteOnRestore { get; set; }
    }
}
