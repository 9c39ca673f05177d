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
    public partial class ExecutionSettings
    {
        /// <summary>
        /// The same setting as IsDryRun, under the attribute name dryRun.
        /// </summary>
        [XmlAttribute("dryRun")]
        [DefaultValue(false)]
        public bool DryRun { get => IsDryRun; set => IsDryRun = value; }

        /// <summary>
        /// Raw XML text for the thread count; the loader sets TestThreadCount from it.
        /// </summary>
        [XmlAttribute("testThreads")]
        [JsonIgnore]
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
