using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method of a feature class to be called once in a test thread after the last scenario of the feature has run.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class FeatureCleanupAttribute : Attribute
    {
    }
}
