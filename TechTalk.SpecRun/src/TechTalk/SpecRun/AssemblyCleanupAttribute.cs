using System;

namespace TechTalk.SpecRun
{
    /// <summary>
    /// Identifies a method to be called once in the specrun pipeline after all tests in all assemblies scheduled for the
    /// test run have completed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AssemblyCleanupAttribute : Attribute
    {
    }
}
