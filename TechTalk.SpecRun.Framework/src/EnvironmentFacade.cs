/*
 * Reports facts about the running process through IEnvironment, mostly by reading
 * System.Environment: bitness, runtime versions, build-server environment variables, Program Files
 * path, working directory and OS platform.
 */
using System;
using System.Reflection;
using System.Runtime;

namespace TechTalk.SpecRun.Framework
{
    public class EnvironmentFacade : IEnvironment
    {
        public bool Is64BitProcess => Environment.Is64BitProcess;
        public Version Version => Environment.Version;
        
        /// <summary>
        /// This is recomputed from the runtime assembly's path on every read.
        /// </summary>
        public string DotNetCoreVersion => GetNetCoreVersion();

        public bool IsRunByTfs => !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("TF_BUILD"));

        public bool IsRunByTeamCity => !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("TF_BUILD"));

        public string ProgramFilesPath =>
            Environment.GetEnvironmentVariable("ProgramFiles");

        public string CurrentDirectory
        {
            get => Environment.CurrentDirectory;
            // This sets the working directory for the whole process, so relative paths on every
            // thread change.
            set { Environment.CurrentDirectory = value; }
        }

        public void SetProcessScopeVariable(string name, string value)
        {
            // The change applies only to this process and its later child processes, not to user
            // or machine settings.
            Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.Process);
        }

        //Unfortunatly neither Reflection.Emit.DynamicAssembly nor the dotnet sdk exposes the version difectly
        public static string GetNetCoreVersion()
        {
            // This splits the location of the core runtime assembly into folder names. The version
            // is the folder after Microsoft.NETCore.App, and the bounds check requires at least a
            // version folder and a file name after it. Otherwise, for example on a runtime
            // installed elsewhere, the method returns null.
            var assemblyPathParts = typeof(GCSettings).GetTypeInfo().Assembly.CodeBase.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            var netCoreAppIndex = Array.IndexOf(assemblyPathParts, "Microsoft.NETCore.App");
            if (netCoreAppIndex > 0 && netCoreAppIndex < assemblyPathParts.Length - 2)
                return assemblyPathParts[netCoreAppIndex + 1];
            return null;
        }

        public PlatformID Platform => Environment.OSVersion.Platform;
    }
}
