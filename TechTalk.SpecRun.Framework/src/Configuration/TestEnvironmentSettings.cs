/*
 * Holds the environment a test process starts with: framework version, platform, apartment state
 * and thread isolation. Each value starts at a Default or Unknown sentinel that means "not
 * chosen". CreateSpecific uses these sentinels to merge a more specific setting over this one,
 * field by field. ClrVersion is derived from FrameworkVersion on every read and is not serialized.
 */
using System;
using System.Threading;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    public class TestEnvironmentSettings
    {
        public TestEnvironmentSettings()
        {
            FrameworkVersion = FrameworkVersion.Default;
            Platform = Platform.Default;
            ApartmentState = ApartmentState.Unknown;
            TestThreadIsolation = TestThreadIsolation.Default;
        }

        [XmlAttribute("framework")]
        public FrameworkVersion FrameworkVersion { get; set; }

        [XmlAttribute("platform")]
        public Platform Platform { get; set; }

        [XmlAttribute("apartmentState")]
        public ApartmentState ApartmentState { get; set; }

        [XmlAttribute("testThreadIsolation")]
        public TestThreadIsolation TestThreadIsolation { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        internal ClrVersion ClrVersion => ExecutionModelSettings.GetClrVersion(FrameworkVersion);

        /// <summary>
        /// Each field takes the override's value unless that value is its sentinel. For example, an
        /// override with a non-Default Platform and a Default FrameworkVersion gives the override's
        /// Platform with this FrameworkVersion. A null override returns this instance itself.
        /// </summary>
        public TestEnvironmentSettings CreateSpecific(TestEnvironmentSettings testEnvironmentSettings)
        {
            if (testEnvironmentSettings == null)
            {
                return this;
            }

            return new TestEnvironmentSettings
                   {
                       FrameworkVersion = testEnvironmentSettings.FrameworkVersion != FrameworkVersion.Default ? testEnvironmentSettings.FrameworkVersion : FrameworkVersion,
                       Platform = testEnvironmentSettings.Platform != Platform.Default? testEnvironmentSettings.Platform : Platform,
                       ApartmentState = testEnvironmentSettings.ApartmentState != ApartmentState.Unknown ? testEnvironmentSettings.ApartmentState : this.ApartmentState,
                       TestThreadIsolation = testEnvironmentSettings.TestThreadIsolation != TestThreadIsolation.Default ? testEnvironmentSettings.TestThreadIsolation : this.TestThreadIsolation
                   };
        }
    }
}
