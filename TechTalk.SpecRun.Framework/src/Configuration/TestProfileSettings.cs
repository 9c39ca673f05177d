/*
 * Holds the profile's identity and folder attributes from the Settings element. The constructor
 * defaults these to an empty name and the project name "Unnamed project".
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    public class TestProfileSettings
    {
        [XmlIgnore]
        [JsonIgnore]
        public string UniqueId { get; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("projectName")]
        public string ProjectName { get; set; }

        [XmlAttribute("licenseKey")]
        public string LicenseKey { get; set; }

        public Guid ProjectIdGuid { get; set; }

        [XmlAttribute("projectId")]
        public string ProjectId
        {
            // The getter formats the GUID as 32 hex digits in hyphenated groups. A setter value
            // that is not a GUID, or is null, is swallowed and leaves ProjectIdGuid unchanged,
            // which is Guid.Empty unless it was set earlier.
            get { return ProjectIdGuid.ToString("D"); }
            set
            {
                try
                {
                    ProjectIdGuid = new Guid(value);
                }
                catch (Exception _)
                {
                }
            }
        }

        [XmlAttribute("baseFolder")]
        public string BaseFolder { get; set; }

        [XmlAttribute("outputFolder")]
        public string OutputFolderSetting { get; set; }

        [XmlAttribute("reportTemplate")]
        public string ReportTemplate { get; set; }

        [XmlIgnore]
        public string OriginalBaseFolder { get; set; }
        
        [XmlIgnore]
        public string OutputFolder { get; set; }

        public TestProfileSettings()
        {
            // Uses local time in the sortable "s" format with colons removed, giving the shape
            // yyyy-MM-ddTHHmmss. It is set once per instance and is never serialized.
            UniqueId = DateTime.Now.ToString("s", CultureInfo.InvariantCulture).Replace(":", "");
            Name = "";
            ProjectName = "Unnamed project";
        }
    }
}
