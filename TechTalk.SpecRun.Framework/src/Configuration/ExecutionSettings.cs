using System;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    /// <summary>
    /// Execution settings. Defaults are sequential scheduling on one thread, stopping after 10
    /// failures, and retrying failing tests twice.
    /// </summary>
    [Serializable]
    public partial class ExecutionSettings
    {
        public ExecutionSettings()
        {
            StopAfterFailures = 10;
            TestSchedulingMode = TestSchedulingMode.Sequential;
            TestThreadCount = 1;
            RetryMode = RetryMode.Failing;
            RetryCount = 2;

            ApartmentState = ApartmentState.Unknown;
            IsDryRun = false;
        }

        [XmlAttribute("stopAfterFailures")]
        public int StopAfterFailures { get; set; }

        /// <summary>
        /// Not serialized to XML. The XML value comes in through TestThreadCountString (left out of
        /// JSON, where this is used instead), and converting it into this property happens outside
        /// this class.
        /// </summary>
        [XmlIgnore]
        public int TestThreadCount { get; set; }

        [XmlAttribute("retryFor")]
        public RetryMode RetryMode { get; set; }

        [XmlAttribute("retryCount")]
        public int RetryCount { get; set; }

        [XmlAttribute("apartmentState")]
        public ApartmentState ApartmentState { get; set; }

        [XmlAttribute("isDryRun")]
        public bool IsDryRun { get; set; }
    }
}
