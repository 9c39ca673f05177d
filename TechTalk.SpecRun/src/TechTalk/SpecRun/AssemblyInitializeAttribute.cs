using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method to be called once in the specrun pipeline before any tests in the assembly are run.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AssemblyInitializeAttribute : Attribute
    {
    }
}
