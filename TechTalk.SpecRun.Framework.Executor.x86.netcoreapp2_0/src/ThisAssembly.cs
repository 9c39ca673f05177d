/*
 * Holds the assembly's version numbers, name, title, build configuration and root namespace as
 * constants; the warning for missing XML documentation is turned off for them.
 */
#pragma warning disable 1591

internal sealed class ThisAssembly
{
    internal const string AssemblyVersion = "3.2.0.0";
    internal const string AssemblyFileVersion = "3.2.31.13838";
    internal const string AssemblyInformationalVersion = "3.2.31+g0e36bc3e57";
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_0";
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_0";
    internal const string AssemblyConfiguration = "Release";
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_0";

    /// <summary>
    /// The private constructor prevents instances, so the class only holds constants.
    /// </summary>
    private ThisAssembly() { }
}
