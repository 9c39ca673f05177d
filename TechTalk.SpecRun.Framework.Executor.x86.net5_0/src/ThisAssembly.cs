using System;

/// <summary>
/// Specialized ThisAssembly class to help with access to assembly metadata.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.3.37.35081")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The version of the assembly, of the form {Major}.{Minor}.0.0.
    /// </summary>
    internal const string AssemblyVersion = "3.9.0.0";
    /// <summary>
    /// The file version of the assembly, of the form {Major}.{Minor}.{Build}.{Revision}.
    /// </summary>
    internal const string AssemblyFileVersion = "3.9.7.50762";
    /// <summary>
    /// The informational version of the assembly, a Semantic Version 2.0 string.
    /// </summary>
    internal const string AssemblyInformationalVersion = "3.9.7+4ac605a907";
    /// <summary>
    /// The name of the assembly as specified in the project file.
    /// </summary>
    internal const string AssemblyName = "TechTalk.SpecRun.Framework.Executor.x86.net5_0";
    /// <summary>
    /// The title of the assembly as specified in the project file.
    /// </summary>
    internal const string AssemblyTitle = "TechTalk.SpecRun.Framework.Executor.x86.net5_0";
    /// <summary>
    /// The configuration of the assembly (e.g. 'Debug' or 'Release') as specified in the project file.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>
    /// The full Git commit hash for the current Git HEAD or its merge base with another branch.
    /// </summary>
    internal const string GitCommitId = "4ac605a907a8b150eb558a2ac10c1d1e57cbe08d";
    /// <summary>
    /// The UTC date of the Git HEAD commit.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new DateTime(637595118640000000, DateTimeKind.Utc);
    /// <summary>
    /// A value indicating whether this build was produced from a public release (as specified in the version.json for this assembly).
    /// </summary>
    internal const bool IsPublicRelease = true;
    /// <summary>
    /// A value indicating whether the version carries a prerelease tag.
    /// </summary>
    internal const bool IsPrerelease = false;
    /// <summary>
    /// The namespace into which shared members are emitted.
    /// </summary>
    internal const string RootNamespace = "TechTalk.SpecRun.Framework.Executor.x86.net5_0";
}
