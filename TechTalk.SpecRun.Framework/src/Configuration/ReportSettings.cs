/*
 * Maps report options: two boolean attributes, and a Templates list filled from repeated Template
 * elements with no wrapper that starts empty when none appear.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    public class ReportSettings
    {
        public ReportSettings()
        {
            Templates = new List<ReportTemplate>();
        }

        [XmlAttribute("copyAlsoToBaseFolder")]
        public bool CopyAlsoToBaseFolder { get; set; }

        [XmlAttribute("disable")]
        public bool DisableGeneration { get; set; }

        [XmlElement("Template")]
        public List<ReportTemplate> Templates { get; set; }
    }
}
