using System;
using System.Reflection;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.3.37.35081")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>
    /// The Major.Minor portion of the current assembly version.
    /// </summary>
    internal const string AssemblyVersion = "3.9.0.0";

    /// <summary>
    /// The Major.Minor.Build.Revision portion of the current assembly version.
    /// </summary>
    internal const string AssemblyFileVersion = "3.9.7.50762";

    /// <summary>
    /// The FULL SemVer2-compliant version (including the Major.Minor.Build.Revision).
    /// </summary>
    /// <remarks>
    /// This should be the value that ships with NuGet package.
    /// The version here should align with the labels on the GitHub release that produced this build.
    /// </remarks>
    internal const string AssemblyInformationalVersion = "3.9.7+4ac605a907";

    /// <summary>
    /// The assembly name. Typically the project name.
    /// </summary>
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.AnyCPU.clr40";

    /// <summary>
    /// The assembly title, typically from their AssemblyTitle attribute, or the project name if the attribute does not exist.
    /// </summary>
    internal const string AssemblyTitle = AssemblyName;

    /// <summary>
    /// The build configuration of the current build.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The full Git commit ID that this assembly was built on top of.
    /// </summary>
    internal const string GitCommitId = "4ac605a907a8b150eb558a2ac10c1d1e57cbe08d";

    /// <summary>
    /// The date and time (UTC) the underlying git commit of this assembly was authored.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(637595118640000000L, System.DateTimeKind.Utc);

    internal const bool IsPublicRelease = true;

    internal const bool IsPrerelease = false;

    /// <summary>
    /// The root namespace.
    /// </summary>
    internal const string RootNamespace = AssemblyName;
}
