/*
 * Abstract base of every deployment step configuration. The XmlInclude list tells XmlSerializer
 * about the ten concrete subclasses, so instances can be written and read where only the base type
 * is declared; it has to match the lists in DeploymentTransformationSteps. ToString gives a short
 * display name.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TechTalk.SpecRun.Common.Helper;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlInclude(typeof(ConfigFileTransformationStepConfiguration))]
    [XmlInclude(typeof(RelocateStepConfiguration))]
    [XmlInclude(typeof(RelocateConfigurationFileStepConfiguration))]
    [XmlInclude(typeof(CopyFolderStepConfiguration))]
    [XmlInclude(typeof(CustomDeploymentStepConfiguration))]
    [XmlInclude(typeof(IISExpressStepConfiguration))]
    [XmlInclude(typeof(CopyFileStepConfiguration))]
    [XmlInclude(typeof(CopyFilesStepConfiguration))]
    [XmlInclude(typeof(DeleteFolderStepConfiguration))]
    [XmlInclude(typeof(EnvironmentVariableStepConfiguration))]
    public abstract class DeploymentTransformationStepConfiguration
    {
        /// <summary>
        /// Display name is the type name with a trailing "StepConfiguration" removed, ignoring case.
        /// For example "CopyFileStepConfiguration" gives "CopyFile".
        /// </summary>
        public override string ToString()
        {
            // GetType returns the runtime subclass, so the name comes from the concrete step, not
            // from this base.
            string name = GetType().Name;
            if (name.EndsWith("StepConfiguration", StringComparison.InvariantCultureIgnoreCase))
            {
                name = name.Substring(0, name.Length - "StepConfiguration".Length);
            }
            return name;
        }
    }
}
