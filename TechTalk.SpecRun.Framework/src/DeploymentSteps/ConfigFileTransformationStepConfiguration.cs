using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    /// <summary>
    /// This step transforms an XML configuration file based on another XML file. The implementation is based on XDT
    /// and the transformation file refers to the XDT XmlTransform assembly as: http://schemas.microsoft.com/XML-Document-Transform
    ///
    /// See https://msdn.microsoft.com/en-us/library/vstudio/dd465326(v=vs.100).aspx for details.
    /// </summary>
    [Serializable]
    [XmlType("ConfigFileTransformation")]
    public class ConfigFileTransformationStepConfiguration : DeploymentTransformationStepConfiguration
    {
        /// <summary>
        /// References the file to be transformed.
        /// </summary>
        [XmlAttribute("configFile")]
        public string ConfigFilePath { get; set; }

        /// <summary>
        /// Contains the XDT file as a child element within a Transformation element.
        ///
        /// Example:
        /// 1. The configuration file:
        ///  &lt;connectionStrings&gt;
        ///     &lt;add name="originalDb"
        ///          providerName="System.Data.SqlClient" /&gt;
        ///     &lt;add name="keepThisDb"
        ///          connectionString="Data Source=.\sqlexpress;Initial Catalog=KeepDb;Integrated Security=SSPI"
        ///          providerName="System.Data.SqlClient" /&gt;
        ///  &lt;/connectionStrings&gt;
        ///
        /// 2. The XDT file:
        /// &lt;connectionStrings
        ///        xmlns:xdt="http://schemas.microsoft.com/XML-Document-Transform"&gt;
        ///     &lt;add xdt:Locator="Match(name)" name="originalDb"
        ///          connectionString="Data Source=.\sqlexpress;Initial Catalog=TransformDb;Integrated Security=SSPI"
        ///          xdt:Transform="SetAttributes(connectionString)" /&gt;
        ///     &lt;add xdt:Locator="Match(name)" name="newDb"
        ///          connectionString="Data Source=.\sqlexpress;Initial Catalog=AddDb;Integrated Security=SSPI"
        ///          providerName="System.Data.SqlClient"
        ///          xdt:Transform="Insert" /&gt;
        /// &lt;/connectionStrings&gt;
        /// </summary>
        [XmlElement("Transformation")]
        public string TransformationFileContent { get; set; }
    }
}
