/*
 * Builds the process start info that runs the reporting executable through the mono runtime, or
 * returns None when that executable is not on disk. The executable path is resolved from the base
 * folder and checked for existence. It is then passed to mono as the first argument, followed by
 * the temp file path and, when the debug rule allows, a debug flag. Standard output and error are
 * redirected and no window is created, so the caller can read the child's output.
 */
using System.Diagnostics;
using SpecFlow.Plus.Shared.Services;
using SpecFlow.Plus.Shared.Services.Logging;
using ILogger = SpecFlow.Plus.Shared.Services.Logging.ILogger;

namespace TechTalk.SpecRun.Framework.Services
{
    public class MonoReportingProgramStartInfoProvider : IReportingProgramStartInfoProvider
    {
        private readonly IReportingExePathProvider _reportingExePathProvider;
        private readonly ICommandLineArgumentBuilderFactory _commandLineArgumentBuilderFactory;
        private readonly IShouldDebugChildProcessesRule _shouldDebugChildProcessesRule;
        private readonly ILogger _logger;
        private readonly IFileSystemService _fileSystemService;

        public MonoReportingProgramStartInfoProvider(
            IReportingExePathProvider reportingExePathProvider,
            ICommandLineArgumentBuilderFactory commandLineArgumentBuilderFactory,
            IShouldDebugChildProcessesRule shouldDebugChildProcessesRule,
            ILogger logger,
            IFileSystemService fileSystemService)
        {
            _reportingExePathProvider = reportingExePathProvider;
            _commandLineArgumentBuilderFactory = commandLineArgumentBuilderFactory;
            _shouldDebugChildProcessesRule = shouldDebugChildProcessesRule;
            _logger = logger;
            _fileSystemService = fileSystemService;
        }

        public Microsoft.FSharp.Core.FSharpOption<ProcessStartInfo> GetProcessStartInfo(
            string workingDirectory,
            string baseFolder,
            string tempFilePath)
        {
            // The builder comes from the factory for the current operating system and collects
            // arguments in the order they are appended below.
            var commandLineArgumentBuilder = _commandLineArgumentBuilderFactory.BuildForCurrentOperatingSystem();

            var reportingExe = _reportingExePathProvider.GetPathToReportingExe(baseFolder);
            // A missing executable is logged and yields None instead of start info, so the caller
            // gets no process to launch.
            if(!_fileSystemService.FileExists(reportingExe))
            {
                _logger.Error($"Failed fetching the path to the reporting executable. File \"{reportingExe}\" does not exist.");
                return Microsoft.FSharp.Core.FSharpOption<ProcessStartInfo>.None;
            }

            // Order matters because mono treats its first argument as the program to run: the
            // arguments become the exe path, then the temp file path, then "--debug" if requested.
            commandLineArgumentBuilder.AppendArgument(reportingExe.Value);
            commandLineArgumentBuilder.AppendArgument(tempFilePath);

            if (_shouldDebugChildProcessesRule.ShouldDebugChildProcesses())
            {
                commandLineArgumentBuilder.AppendArgument("--debug");
            }

            // Redirecting standard output and error needs UseShellExecute set to false, so these
            // settings belong together.
            return new ProcessStartInfo
            {
                FileName = "mono",
                Arguments = commandLineArgumentBuilder.BuildArgumentsString(),
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
        }
    }
}
