using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.3.37.35081")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>The version assigned to this project for purposes of API compatibility.</summary>
    internal const string AssemblyVersion = "3.9.0.0";
    /// <summary>The version always assigned to the file produced from this project/compilation.</summary>
    internal const string AssemblyFileVersion = "3.9.7.50762";
    /// <summary>The complete version, including source git commit ID, assigned to this project.</summary>
    internal const string AssemblyInformationalVersion = "3.9.7+4ac605a907";
    /// <summary>The name assigned to this project.</summary>
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_1";
    /// <summary>The title assigned to this project.</summary>
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_1";
    /// <summary>The build configuration (e.g. Debug or Release).</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The full Git commit hash for the source that was built.</summary>
    internal const string GitCommitId = "4ac605a907a8b150eb558a2ac10c1d1e57cbe08d";
    /// <summary>The UTC date of the Git commit for the source that was built.</summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(637595118640000000L, System.DateTimeKind.Utc);

    /// <summary>Indicates whether this assembly/version is built from a public release branch.</summary>
    internal const bool IsPublicRelease = true;
    /// <summary>Indicates whether this assembly/version carries a prerelease tag.</summary>
    internal const bool IsPrerelease = false;

    /// <summary>The root namespace of the project.</summary>
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.x86.netcoreapp2_1";
}
