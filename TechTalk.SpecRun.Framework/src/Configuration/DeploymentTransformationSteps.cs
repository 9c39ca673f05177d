/*
 * Holds an ordered list of deployment step configurations, each one of ten concrete step types, so
 * one section can be read from XML, JSON or a data contract. The XML serializer gets the concrete
 * types from the XmlElement attributes on Steps, JSON goes through the converter, and the
 * data-contract serializer gets them from GetKnownTypes, named by KnownType. A new step type is
 * recognised by XML and data-contract handling only once it is added to both lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.DeploymentSteps;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    [KnownType("GetKnownTypes")]
    public class DeploymentTransformationSteps
    {
        public DeploymentTransformationSteps()
        {
            // Starts empty rather than null, so Add works on a fresh instance; if Steps is later
            // set to null, Add throws.
            Steps = new List<DeploymentTransformationStepConfiguration>();
        }

        [XmlElement(typeof(ConfigFileTransformationStepConfiguration))]
        [XmlElement(typeof(RelocateStepConfiguration))]
        [XmlElement(typeof(RelocateConfigurationFileStepConfiguration))]
        [XmlElement(typeof(CopyFolderStepConfiguration))]
        [XmlElement(typeof(CustomDeploymentStepConfiguration))]
        [XmlElement(typeof(IISExpressStepConfiguration))]
        [XmlElement(typeof(CopyFileStepConfiguration))]
        [XmlElement(typeof(CopyFilesStepConfiguration))]
        [XmlElement(typeof(DeleteFolderStepConfiguration))]
        [XmlElement(typeof(EnvironmentVariableStepConfiguration))]
        [JsonConverter(typeof(DeploymentTransformationStepConfigurationJsonConverter))]
        public List<DeploymentTransformationStepConfiguration> Steps { get; set; }

        public void Add(DeploymentTransformationStepConfiguration deploymentTransformationStep)
        {
            Steps.Add(deploymentTransformationStep);
        }

        /// <summary>
        /// Returns the same ten types as the XmlElement list on Steps.
        /// </summary>
        public static Type[] GetKnownTypes()
        {
            return new[]
                   {
                       typeof(ConfigFileTransformationStepConfiguration),
                       typeof(RelocateStepConfiguration),
                       typeof(RelocateConfigurationFileStepConfiguration),
                       typeof(CopyFolderStepConfiguration),
                       typeof(CustomDeploymentStepConfiguration),
                       typeof(IISExpressStepConfiguration),
                       typeof(CopyFileStepConfiguration),
                       typeof(CopyFilesStepConfiguration),
                       typeof(DeleteFolderStepConfiguration),
                       typeof(EnvironmentVariableStepConfiguration),
                   };
        }
    }
}
