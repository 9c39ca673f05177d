/*
 * Holds a folder-deletion step's path and a flag that stays false unless the DeleteFolder element
 * sets throwExceptionIfFolderDoesNotExist.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("DeleteFolder")]
    public class DeleteFolderStepConfiguration : DeploymentTransformationStepConfiguration
    {
        [XmlAttribute("throwExceptionIfFolderDoesNotExist")]
        public bool ThrowExceptionIfFolderDoesNotExist { get; set; }

        [XmlAttribute("path")]
        public string Path { get; set; }
    }
}
