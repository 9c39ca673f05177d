/*
 * Exposes two settings of a relocate step by forwarding them to a private
 * CopyFolderStepConfiguration instead of storing them itself.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("Relocate")]
    public class RelocateStepConfiguration : DeploymentTransformationStepConfiguration
    {
        /// <summary>
        /// Because of this inner instance, DeleteFolderOnRestore defaults to true; its source
        /// folder and apply flag are not exposed.
        /// </summary>
        private readonly CopyFolderStepConfiguration copyFolderStep = new CopyFolderStepConfiguration();

        [XmlAttribute("targetFolder")]
        public string TargetFolder
        {
            get { return copyFolderStep.TargetFolder; }
            set { copyFolderStep.TargetFolder = value; }
        }

        [XmlAttribute("deleteFolderOnRestore")]
        public bool DeleteFolderOnRestore
        {
            get { return copyFolderStep.DeleteFolderOnRestore; }
            set { copyFolderStep.DeleteFolderOnRestore = value; }
        }
    }
}
