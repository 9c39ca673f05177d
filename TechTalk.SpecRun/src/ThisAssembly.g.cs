using System;

/// <summary>Provides the version and source code provenance information related to this assembly.</summary>
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.3.37.35081")]
internal static class ThisAssembly
{
	/// <summary>The assembly version.</summary>
	internal const string AssemblyVersion = "3.9.0.0";

	/// <summary>The assembly file version.</summary>
	internal const string AssemblyFileVersion = "3.9.31.8535";

	/// <summary>The assembly informational version.</summary>
	internal const string AssemblyInformationalVersion = "3.9.31+57211c592f";

	/// <summary>The name of this assembly.</summary>
	internal const string AssemblyName = "TechTalk.SpecRun";

	/// <summary>The title of this assembly.</summary>
	internal const string AssemblyTitle = "TechTalk.SpecRun";

	/// <summary>The build configuration used to build this assembly ('Debug' or 'Release').</summary>
	internal const string AssemblyConfiguration = "Release";

	/// <summary>The commit ID of the source code version used to build this assembly.</summary>
	internal const string GitCommitId = "57211c592f7c736bf98eb14c1269972fa96ed739";

	/// <summary>The source code date (in UTC) of the version used to build this assembly.</summary>
	internal static readonly DateTime GitCommitDate = new DateTime(637757945170000000L, DateTimeKind.Utc);

	/// <summary>The full public key required for this assembly to reference assemblies whose names are signed with an AssemblyKeyNameAttibute.</summary>
	internal const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100599f7d74eaf031d56258eff9cb023db0150aee00ab6e62a1bca9555594eda332832c59a0773d0ef6569672115ba26fb8a0f75f043e45b69dea82a39e3134ec031cf8ac72a2bc37748d98949a1488cd364db7c4035417d8f11aa1741f6d57867953f230fdf9e0c725f70e949001bb41770786bbbef910b30f8fcbc72eeb0353bd";

	/// <summary>The short, 16-character form of the public key required for this assembly to reference assemblies whose names are signed with an AssemblyKeyNameAttibute.</summary>
	internal const string PublicKeyToken = "d0fc5cc18b3b389b";

	/// <summary>Indicates whether this build is a public release.</summary>
	internal const bool IsPublicRelease = true;

	/// <summary>Indicates whether the current code represents a tagged pre-release version whose version number is subject to unilateral change.</summary>
	internal const bool IsPrerelease = false;

	/// <summary>The root namespace of this assembly.</summary>
	internal const string RootNamespace = "TechTalk.SpecRun";
}
