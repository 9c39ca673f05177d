using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Stamps version information ambiently collected from the current repository.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.3.37.35081")]
[ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>
    /// The version assigned to this project, in Major.Minor.Build.Revision form.
    /// </summary>
    internal const string AssemblyVersion = "3.9.0.0";
    /// <summary>
    /// The file version assigned to this project.
    /// </summary>
    internal const string AssemblyFileVersion = "3.9.7.50762";
    /// <summary>
    /// A prerelease-friendly version: Major.minor.Build[-prerelease][+gitCommitId[.dirty]]
    /// </summary>
    internal const string AssemblyInformationalVersion = "3.9.7+4ac605a907";
    /// <summary>
    /// The name assigned to this project upon building.
    /// </summary>
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp3_1";
    /// <summary>
    /// The title assigned to this assembly upon building.
    /// </summary>
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp3_1";
    /// <summary>
    /// The build configuration for this project, typically Debug or Release
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>
    /// The Git commit hash from which this assembly was built.
    /// </summary>
    internal const string GitCommitId = "4ac605a907a8b150eb558a2ac10c1d1e57cbe08d";

    /// <summary>
    /// The date of the last commit to the Git repository.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(637595118640000000L, DateTimeKind.Utc);

    /// <summary>
    /// A value indicating whether this is a public release build.
    /// </summary>
    internal const bool IsPublicRelease = true;
    /// <summary>
    /// A value indicating whether the version is a prerelease.
    /// </summary>
    internal const bool IsPrerelease = false;
    /// <summary>
    /// The default namespace of the project (as used in the project's default namespace item).
    /// </summary>
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp3_1";
}
