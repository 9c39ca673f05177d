/*
 * Holds a folder copy step's source and target folders and two delete flags, read from the
 * CopyFolder element.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("CopyFolder")]
    public class CopyFolderStepConfiguration : DeploymentTransformationStepConfiguration
    {
        /// <summary>
        /// Both flags start true, so deletion stays on unless the element sets the attribute to
        /// false.
        /// </summary>
        public CopyFolderStepConfiguration()
        {
            DeleteFolderOnRestore = true;
            DeleteFolderOnApply = true;
        }

        [XmlAttribute("source")]
        public string SourceFolder { get; set; }

        [XmlAttribute("target")]
        public string TargetFolder { get; set; }

        [XmlAttribute("deleteFolderOnRestore")]
        public bool DeleteFolderOnRestore { get; set; }

        [XmlAttribute("deleteFolderOnApply")]
        public bool DeleteFolderOnApply { get; set; }
    }
}
