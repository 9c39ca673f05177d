using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a class whose scenario methods make up one feature of the test assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class FeatureAttribute : Attribute
    {
        public FeatureAttribute(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public string Description { get; set; }

        public string[] Tags { get; set; }

        public string SourceFile { get; set; }

        public int SourceLine { get; set; }

        /// <summary>
        /// When set, the feature is ignored and this is the reason given.
        /// </summary>
        public string IgnoreMessage { get; set; }
    }
}
