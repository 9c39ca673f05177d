using System;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IEnvironment
    {
        /// <summary>
        /// This flags the process bitness, not the operating system's.
        /// </summary>
        bool Is64BitProcess { get; }

        // CLR version
        Version Version { get; }

        // .NET Core version
        string DotNetCoreVersion { get; }

        // basically for Unix systems: is the process running inside a Unix container in isolated container networking
        // or is it running using host networking
        bool IsRunningInContainer { get; }

        string GetEnvironmentVariable(string variable);
        /// <summary>
        /// Settable, so changes affect relative path resolution for the whole process.
        /// </summary>
        string CurrentDirectory { get; set; }

        // this is only useful when used within the current process and not by any external ones
        void SetProcessScopeVariable(string name, string value);

        string ProgramFilesPath { get; }
        PlatformID Platform { get; }
        string MachineName { get; }
        /// <summary>
        /// Lowercase variants let callers compare names without regard to case.
        /// </summary>
        string MachineNameLowerCase { get; }
        string UserName { get; }
        string UserNameLowerCase { get; }
        string LocalAppDataPath { get; }
    }
}
