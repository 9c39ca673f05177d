/// <summary>
/// Holds compile-time constants for this assembly's version numbers, name, title, build
/// configuration and root namespace; the private constructor stops the class from being
/// instantiated, so callers read the values only through its const fields.
/// </summary>
internal sealed class ThisAssembly {
    internal const string AssemblyVersion = "3.0.0.0";
    internal const string AssemblyFileVersion = "3.0.391.49798";
    internal const string AssemblyInformationalVersion = "3.0.391+g86c2c8e804";
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_2";
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_2";
    internal const string AssemblyConfiguration = "Release";
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp2_2";
    private ThisAssembly() {
    }
}
