using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method of a feature class to be called once in a test thread before the first scenario of the feature runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class FeatureInitializeAttribute : Attribute
    {
    }
}
