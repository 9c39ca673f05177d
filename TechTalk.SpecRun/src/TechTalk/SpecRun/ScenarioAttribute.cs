using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a public instance method of a feature class as one scenario. Its source line
    /// refers to the source file of the feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ScenarioAttribute : Attribute
    {
        public ScenarioAttribute(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public string Description { get; set; }

        public string[] Tags { get; set; }

        public int SourceLine { get; set; }

        /// <summary>
        /// When set, the scenario is ignored and this is the reason given.
        /// </summary>
        public string IgnoreMessage { get; set; }
    }
}
