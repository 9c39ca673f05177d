/*
 * A step type with no settings of its own, written as an empty CopyFiles element.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("CopyFiles")]
    public class CopyFilesStepConfiguration : DeploymentTransformationStepConfiguration
    {
    }
}
