/// <summary>
/// Holds compile-time constants for this assembly's name, title, versions, build configuration and
/// root namespace; because they are const, their values are copied into any code that reads them.
/// </summary>
internal sealed class ThisAssembly
{
    internal const string AssemblyVersion = "3.2.0.0";
    internal const string AssemblyFileVersion = "3.2.31.13838";
    internal const string AssemblyInformationalVersion = "3.2.31+g0e36bc3e57";
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_0";
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_0";
    internal const string AssemblyConfiguration = "Release";
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_0";

    /// <summary>
    /// The private constructor blocks instantiation, leaving only the constants for use.
    /// </summary>
    private ThisAssembly()
    {
    }
}
