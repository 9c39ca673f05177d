/*
 * Builds the process start info that launches the reporting executable directly, or returns None
 * when that executable is not on disk. The path is resolved from the base folder and checked for
 * existence. The executable becomes the process file name, the temp file path is its first
 * argument, and a debug flag follows when the debug rule allows it. Output and error are
 * redirected with no window, so the caller can read the child's output.
 */
using System.Diagnostics;
using SpecFlow.Plus.Shared.Services;
using ILogger = SpecFlow.Plus.Shared.Services.Logging.ILogger;

namespace TechTalk.SpecRun.Framework.Services
{
    public class NetFxReportingProgramStartInfoProvider : IReportingProgramStartInfoProvider
    {
        private readonly IReportingExePathProvider _reportingExePathProvider;
        private readonly ICommandLineArgumentBuilderFactory _commandLineArgumentBuilderFactory;
        private readonly IShouldDebugChildProcessesRule _shouldDebugChildProcessesRule;
        private readonly ILogger _logger;
        private readonly IFileSystemService _fileSystemService;

        public NetFxReportingProgramStartInfoProvider(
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
            var commandLineArgumentBuilder = _commandLineArgumentBuilderFactory.BuildForCurrentOperatingSystem();

            var reportingExe = _reportingExePathProvider.GetPathToReportingExe(baseFolder);
            // When the file is missing the error is logged and None is returned, so no start info
            // is built for a path that cannot run.
            if (!_fileSystemService.FileExists(reportingExe))
            {
                _logger.Error($"Failed fetching the path to the reporting executable. File \"{reportingExe}\" does not exist.");
                return Microsoft.FSharp.Core.FSharpOption<ProcessStartInfo>.None;
            }

            // Unlike the mono variant, the exe is the FileName below, so the temp file path is the
            // first argument rather than the second.
            commandLineArgumentBuilder.AppendArgument(tempFilePath);

            if (_shouldDebugChildProcessesRule.ShouldDebugChildProcesses())
            {
                commandLineArgumentBuilder.AppendArgument("--debug");
            }

            // UseShellExecute must be false for the two redirect settings to take effect.
            return new ProcessStartInfo
            {
                FileName = reportingExe.Value,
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
