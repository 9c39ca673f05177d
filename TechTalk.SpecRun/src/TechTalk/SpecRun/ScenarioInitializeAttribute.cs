using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method of a feature class to be called before each scenario of the feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class ScenarioInitializeAttribute : Attribute
    {
    }
}
