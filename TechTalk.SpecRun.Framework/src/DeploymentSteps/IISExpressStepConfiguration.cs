/*
 * Holds the settings for an IIS Express step: executable path, web application folder, port and
 * whether to use shell execute.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    [Serializable]
    [XmlType("IISExpress")]
    public class IISExpressStepConfiguration : DeploymentTransformationStepConfiguration
    {
        /// <summary>
        /// The default path keeps the %ProgramFiles% token unexpanded, and the port is stored as
        /// text, not a number.
        /// </summary>
        public IISExpressStepConfiguration()
        {
            IISExpressPath = @"%ProgramFiles%\IIS Express\iisexpress.exe";
            UseShellExecute = false;
            Port = "8080";
        }

        [XmlAttribute("iisExpressPath")]
        public string IISExpressPath { get; set; }

        [XmlAttribute("webAppFolder")]
        public string WebAppFolder { get; set; }

        [XmlAttribute("port")]
        public string Port { get; set; }

        [XmlAttribute("useShellExecute")]
        public bool UseShellExecute { get; set; }
    }
}
