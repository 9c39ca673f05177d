using System;
using System.Diagnostics;
using System.IO;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Execution.OutOfProcess;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProc
{
    public interface IOutProcExecutorProcessInfoProvider
    {
        ProcessStartInfo GetProcessStartInfo(ExecutorProcessStartInfo executorProcessStartInfo);
    }

    /// <summary>
    /// Picks the executor program for the CLR version and platform from the
    /// SpecFlowPlusRunner/&lt;framework&gt; folder of the working directory: the .NET ones run with
    /// dotnet, the .NET Framework one directly on Windows and with mono elsewhere. For example
    /// netcore31 on Unix gives "/usr/bin/dotnet
    /// SpecFlowPlusRunner/netcoreapp3.1/TechTalk.SpecRun.Framework.Executor.anycpu.netcoreapp3_1.dll
    /// --remoteRunnerPid 12 --callbackPort 50001 --loggerPort 50002".
    /// </summary>
    public class OutProcExecutorProcessInfoProvider : IOutProcExecutorProcessInfoProvider
    {
        private readonly IDotNetCoreLocator _dotNetCoreLocator;
        private readonly IEnvironment _environment;

        public OutProcExecutorProcessInfoProvider(IDotNetCoreLocator dotNetCoreLocator, IEnvironment environment)
        {
            _dotNetCoreLocator = dotNetCoreLocator;
            _environment = environment;
        }

        public ProcessStartInfo GetProcessStartInfo(ExecutorProcessStartInfo executorProcessStartInfo)
        {
            // Default counts as .NET Framework, the same as clr40.
            var isNetFramework = executorProcessStartInfo.ClrVersion == ClrVersion.Default || executorProcessStartInfo.ClrVersion == ClrVersion.clr40;
            var (folder, runtime) = GetFrameworkFolderAndRuntime(executorProcessStartInfo.ClrVersion);
            // The platform part differs in case: "AnyCPU" for the .NET Framework executor and
            // "anycpu" for the .NET ones. "x86" is used for both.
            var platform = executorProcessStartInfo.Platform == Platform.x86 ? "x86" : isNetFramework ? "AnyCPU" : "anycpu";
            var executorPath = Path.Combine("SpecFlowPlusRunner", folder, $"TechTalk.SpecRun.Framework.Executor.{platform}.{runtime}{(isNetFramework ? ".exe" : ".dll")}");
            // When not set, the path stays relative, for example
            // SpecFlowPlusRunner/net461/TechTalk.SpecRun.Framework.Executor.AnyCPU.clr40.exe.
            if (executorProcessStartInfo.ResolveExecutorFullPath)
            {
                executorPath = Path.Combine(executorProcessStartInfo.WorkingDirectory, executorPath);
            }

            var arguments = $"--remoteRunnerPid {Process.GetCurrentProcess().Id} --callbackPort {executorProcessStartInfo.CallbackPort} --loggerPort {executorProcessStartInfo.LoggerPort}";
            // A null or empty unique id is left out, not passed as an empty value.
            if (!string.IsNullOrEmpty(executorProcessStartInfo.SpecRunUniqueId))
            {
                arguments += $" --uniqueId {executorProcessStartInfo.SpecRunUniqueId}";
            }

            if (executorProcessStartInfo.IsDebugMode)
            {
                arguments += " --debug";
            }

            var startInfo = new ProcessStartInfo
            {
                FileName = executorPath,
                Arguments = arguments,
                WorkingDirectory = executorProcessStartInfo.WorkingDirectory,
                CreateNoWindow = true
            };

            // Only the .NET Framework executor on Windows starts directly. Otherwise the executor
            // path becomes the quoted first argument to mono or dotnet, so a path with spaces
            // stays one argument.
            if (!isNetFramework || _environment.Platform != PlatformID.Win32NT)
            {
                startInfo.FileName = isNetFramework ? "mono" : _dotNetCoreLocator.GetPathToDotNetBinary();
                startInfo.Arguments = $"\"{executorPath}\" {arguments}";
            }

            return startInfo;
        }

        /// <summary>
        /// Returns the folder under SpecFlowPlusRunner and the runtime part of the file name. A CLR
        /// version without an executor throws NotSupportedException.
        /// </summary>
        private static (string, string) GetFrameworkFolderAndRuntime(ClrVersion clrVersion)
        {
            switch (clrVersion)
            {
                case ClrVersion.Default:
                case ClrVersion.clr40:
                    return ("net461", "clr40");
                case ClrVersion.netcore21:
                    return ("netcoreapp2.1", "netcoreapp2_1");
                case ClrVersion.netcore31:
                    return ("netcoreapp3.1", "netcoreapp3_1");
                case ClrVersion.net50:
                    return ("net5.0", "net5_0");
                default:
                    throw new NotSupportedException($"No executor program runs tests on CLR version {clrVersion}.");
            }
        }
    }
}
