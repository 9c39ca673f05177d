/*
 * Puts process, platform, user and folder information from System.Environment behind the
 * IEnvironment interface, so callers can be given a substitute. Most members pass straight
 * through. GetNetCoreVersion instead infers the runtime version from the folder path of the
 * assembly that holds GCSettings.
 */
using System;
using System.Reflection;
using System.Runtime;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class EnvironmentFacade : IEnvironment
{
    #region IEnvironment Members

    public bool Is64BitProcess => Environment.Is64BitProcess;

    public Version? Version => Environment.Version;

    public string? DotNetCoreVersion => GetNetCoreVersion();

    public string? GetEnvironmentVariable(string variable)
    {
        return Environment.GetEnvironmentVariable(variable);
    }

    /// <summary>
    /// Any non-blank value counts as running in a container; an unset or whitespace-only variable
    /// counts as not.
    /// </summary>
    public bool IsRunningInContainer =>
        !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("DOTNET_RUNNING_IN_CONTAINER"));

    public string? ProgramFilesPath => Environment.GetEnvironmentVariable("ProgramFiles");

    public string CurrentDirectory
    {
        get => Environment.CurrentDirectory;
        // Setting this changes the working directory for the whole process, not just for this
        // object.
        set => Environment.CurrentDirectory = value;
    }

    public void SetProcessScopeVariable(string name, string? value)
    {
        Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.Process);
    }

    public static string? GetNetCoreVersion()
    {
        // Splits the assembly's location into path segments; the segment right after
        // "Microsoft.NETCore.App" is taken as the version folder name.
        var assemblyPath = typeof(GCSettings).GetTypeInfo().Assembly.CodeBase.Split(new[] { '/', '\\' },
            StringSplitOptions.RemoveEmptyEntries);
        var netCoreAppIndex = Array.IndexOf(assemblyPath, "Microsoft.NETCore.App");
        // Requires the marker to be preceded by at least one segment and followed by at least two,
        // a version folder and then more; otherwise the version is unknown and null is returned.
        if (netCoreAppIndex > 0 && netCoreAppIndex < assemblyPath.Length - 2)
            return assemblyPath[netCoreAppIndex + 1];
        return null;
    }

    public PlatformID Platform => Environment.OSVersion.Platform;

    public string MachineName => Environment.MachineName;

    /// <summary>
    /// Lowercased with invariant-culture rules, so the result does not depend on the current
    /// culture.
    /// </summary>
    public string MachineNameLowerCase => Environment.MachineName.ToLowerInvariant();

    public string UserName => Environment.UserName;

    public string UserNameLowerCase => Environment.UserName.ToLowerInvariant();

    public string LocalAppDataPath =>
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    #endregion
}
