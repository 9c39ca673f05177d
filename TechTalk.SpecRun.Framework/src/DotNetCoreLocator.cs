/*
 * Resolves where the dotnet executable is expected for the platform reported by an injected
 * environment; only the Windows paths use its Program Files folder.
 */
using System;
using System.IO;
using SpecFlow.Plus.Shared.Services;

namespace TechTalk.SpecRun.Framework
{
    public interface IDotNetCoreLocator
    {
        string GetPathToDotNetBinary();
    }

    public class DotNetCoreLocator : IDotNetCoreLocator
    {
        private readonly IEnvironment _environment;

        public DotNetCoreLocator(IEnvironment environment)
        {
            _environment = environment;
        }

        /// <summary>
        /// The path is only built and not checked to exist. For example, Unix yields
        /// /usr/bin/dotnet. Any platform other than the three Windows values, Unix or MacOSX throws
        /// NotSupportedException.
        /// </summary>
        public string GetPathToDotNetBinary() =>
            _environment.Platform switch
            {
                PlatformID.Win32S => Path.Combine(_environment.ProgramFilesPath, "dotnet", "dotnet.exe"),
                PlatformID.Win32Windows => Path.Combine(_environment.ProgramFilesPath, "dotnet", "dotnet.exe"),
                PlatformID.Win32NT => Path.Combine(_environment.ProgramFilesPath, "dotnet", "dotnet.exe"),
                PlatformID.Unix => "/usr/bin/dotnet",
                PlatformID.MacOSX => "/usr/local/share/dotnet/dotnet",
                _ => throw new NotSupportedException()
            };
    }
}
