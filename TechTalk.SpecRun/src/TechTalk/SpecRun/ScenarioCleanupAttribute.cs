using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method of a feature class to be called after each scenario of the feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ScenarioCleanupAttribute : Attribute
    {
    }
}
