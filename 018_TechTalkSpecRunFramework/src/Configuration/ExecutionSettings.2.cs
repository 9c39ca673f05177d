using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Configuration.SHFB;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Execution options read from the Execution element.
    /// </summary>
    [Serializable]
    public class ExecutionSettings
    {
        [XmlAttribute("dryRun")]
        [DefaultValue(false)]
        public bool DryRun { get; set; }

        [XmlAttribute("stopAfterFailures")]
        public int StopAfterFailures { get; set; }

        /// <summary>
        /// The effective count, set by the loader from TestThreadCountString and never serialized.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int TestThreadCount { get; set; }

        [XmlAttribute("testThreads")]
        public string TestThreadCountString { get; set; }

        [XmlAttribute("testSchedulingMode")]
        [DefaultValue(TestSchedulingMode.Sequential)]
        public TestSchedulingMode TestSchedulingMode { get; set; }

        [XmlIgnore]
        public SHFBSettings SHFBSettings { get; set; }

        /// <summary>
        /// Reading gives null when no SHFB settings exist; writing creates them on first use.
        /// </summary>
        [XmlElement("SHFBCompilerOutput")]
        public string SHFBOutputFolder
        {
            get { return SHFBSettings == null ? null : SHFBSettings.CompilerOutputFolder; }
            set
            {
                if(SHFBSettings == null)
                    SHFBSettings = new SHFBSettings();
                SHFBSettings.CompilerOutputFolder = value;
            }
        }
    }
}
