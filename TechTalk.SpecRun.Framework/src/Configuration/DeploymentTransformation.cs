using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Holds two step lists, per-runner steps and global steps. Both start empty and are never null
    /// by default.
    /// </summary>
    [Serializable]
    public class DeploymentTransformation
    {
        public DeploymentTransformation()
        {
            // Created here so that configurations which leave out either element still have a
            // usable list.
            GlobalSteps = new DeploymentTransformationSteps();
            Steps = new DeploymentTransformationSteps();
        }

        /// <summary>
        /// Steps to be run before and after each testStepRunner is run
        /// </summary>
        [XmlElement("Steps")]
        public DeploymentTransformationSteps Steps { get; set; }

        /// <summary>
        /// Steps to be run before and after all testStepRunners are run.
        /// </summary>
        [XmlElement("GlobalSteps")]
        public DeploymentTransformationSteps GlobalSteps { get; set; }
    }
}
