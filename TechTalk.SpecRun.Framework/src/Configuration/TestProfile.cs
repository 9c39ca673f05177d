/*
 * Holds a complete test profile as the XML serializer maps it: one object per configuration
 * section, plus lists of assembly paths, targets and configured test threads. The constructor
 * creates every section and list, so a profile read from XML that omits an element still has a
 * non-null object for it. Resolved threads are not read from XML. While they are unset, the
 * configured threads take their place when execution model settings are gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TechTalk.SpecRun.Framework.Configuration
{
    [Serializable]
    public class TestProfile
    {
        /// <summary>
        /// Both name properties read through TestProfileSettings, so they throw if that section has
        /// been set to null.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string Name { get { return TestProfileSettings.Name; } }

        [XmlIgnore]
        [JsonIgnore]
        public string ProjectName { get { return TestProfileSettings.ProjectName; } }

        [XmlElement("Settings")]
        public TestProfileSettings TestProfileSettings { get; set; }

        [XmlElement("Server")]
        public ServerSettings ServerSettings { get; set; }

        [XmlElement("Execution")]
        public ExecutionSettings ExecutionSettings { get; set; }

        [XmlElement("Report")]
        public ReportSettings ReportSettings { get; set; }

        [XmlElement("Environment")]
        public TestEnvironmentSettings TestEnvironmentSettings { get; set; }
        
        [XmlElement("VSTest")]
        public VSTestSettings VsTestSettings { get; set; }

        [XmlElement("Host")]
        public HostSettings Host { get; set; }

        /// <summary>
        /// Each path is written as a TestAssemblyPath item inside the list element.
        /// </summary>
        [XmlArrayItem("TestAssemblyPath")]
        public List<string> TestAssemblyPaths { get; set; }

        public List<TargetConfiguration> Targets { get; set; }

        [XmlElement("Filter")]
        public FilterConfiguration FilterConfiguration { get; set; }

        public DeploymentTransformation DeploymentTransformation { get; set; }

        public List<TestThreadConfiguration> TestThreads { get; set; }

        [XmlIgnore]
        public List<TestThreadConfiguration> ResolvedTestThreads { get; set; }
        
        public TestProfile()
        {
            TestAssemblyPaths = new List<string>();
            DeploymentTransformation = new DeploymentTransformation();
            TestThreads = new List<TestThreadConfiguration>();
            FilterConfiguration = new FilterConfiguration();
            ReportSettings = new ReportSettings();
            TestProfileSettings = new TestProfileSettings();
            ServerSettings = new ServerSettings();
            ExecutionSettings = new ExecutionSettings();
            TestEnvironmentSettings = new TestEnvironmentSettings();
            VsTestSettings = new VSTestSettings();
            Host = new HostSettings();
            Targets = new List<TargetConfiguration>();
        }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsDryRun => ExecutionSettings.IsDryRun;

        /// <summary>
        /// The execution model settings of the resolved test threads (of the configured ones before
        /// the profile is prepared); a thread whose settings are not resolved yet gives none.
        /// </summary>
        public IEnumerable<ExecutionModelSettings> GetExecutionModelSettings()
        {
            // Example: with ResolvedTestThreads null and two configured threads, one of them
            // lacking ExecutionModelSettings, only the Values of the other thread are returned.
            return (ResolvedTestThreads ?? TestThreads)
                .Where(testThread => testThread.ExecutionModelSettings != null)
                .SelectMany(testThread => testThread.ExecutionModelSettings.Values);
        }

        public TestProfile Clone()
        {
            // This is a shallow copy: the clone shares every section object and list with the
            // original, so changing a section through one copy also changes the other. Only
            // reassigning a property separates them.
            return (TestProfile)MemberwiseClone();
        }
    }
}
