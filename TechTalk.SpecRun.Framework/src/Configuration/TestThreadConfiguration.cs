/*
 * Describes one configured test thread read from a TestThread element: its id attribute, a test
 * affinity filter that always exists, and an optional host. Execution model settings are assigned
 * outside XML and may be null.
 */
using System;
using System.Xml.Serialization;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    [XmlType("TestThread")]
    public class TestThreadConfiguration
    {
        [XmlAttribute("id")]
        public int ThreadId { get; set; }

        [XmlElement("TestAffinity")]
        public FilterConfiguration TestAffinity { get; set; }

        [XmlElement("Host")]
        public HostSettings Host { get; set; }

        [XmlIgnore]
        public TargetExecutionModelSettings ExecutionModelSettings { get; set; }
        
        public TestThreadConfiguration()
        {
            TestAffinity = new FilterConfiguration();
        }
    }
}
