using System;
using System.Diagnostics;
using System.IO;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;
using TechTalk.SpecRun.Framework.Results.Dtos;
using TechTalk.SpecRun.Framework.Results.Reporting;
using ILogger = SpecFlow.Plus.Shared.Services.Logging.ILogger;

namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// Writes the run result to a temp file and starts the report program on it; the paths of the
    /// reports it wrote go into the result's Reports. The program itself writes none when the
    /// profile disables reports; a program that can't be started gives false.
    /// </summary>
    public class ExternalProcessTestRunResultReporter : ITestRunResultReporter
    {
        private readonly IMapper<TestRunResult, TestRunResultDto> _testRunResultDtoMapper;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IReportingProgramStartInfoProvider _reportingProgramStartInfoProvider;
        private readonly IFileSystemService _fileSystemService;
        private readonly ILogger _logger;

        public ExternalProcessTestRunResultReporter(
            IMapper<TestRunResult, TestRunResultDto> testRunResultDtoMapper,
            IJsonSerializer jsonSerializer,
            IReportingProgramStartInfoProvider reportingProgramStartInfoProvider,
            IFileSystemService fileSystemService,
            ILogger logger)
        {
            _testRunResultDtoMapper = testRunResultDtoMapper;
            _jsonSerializer = jsonSerializer;
            _reportingProgramStartInfoProvider = reportingProgramStartInfoProvider;
            _fileSystemService = fileSystemService;
            _logger = logger;
        }

        public bool Report(TestRunResult testRunResult, TestProfile testProfile)
        {
            var testRunResultDto = _testRunResultDtoMapper.Map(testRunResult);
            // A failed mapping returns false before any temp file exists.
            if (testRunResultDto.IsNone())
            {
                _logger.Error("The test run result could not be converted for the report.");
                return false;
            }

            // The finally below deletes the temp file on every path, including failed
            // serialization and a program that could not start.
            var tempFilePath = _fileSystemService.GetTempFileName();
            try
            {
                // The writer is disposed before the program starts, so the file is flushed and
                // closed when the other process reads it.
                using (var writer = new StreamWriter(tempFilePath))
                {
                    if (!_jsonSerializer.Serialize(testRunResultDto.Value, writer))
                    {
                        return false;
                    }
                }

                var settings = testProfile.TestProfileSettings;
                var startInfo = _reportingProgramStartInfoProvider.GetProcessStartInfo(
                    settings.OutputFolder ?? settings.BaseFolder, settings.BaseFolder, tempFilePath);
                // With no start info nothing is started and the result is false.
                return startInfo.IsSome() && RunReportingProgram(startInfo.Value, testRunResult);
            }
            finally
            {
                _fileSystemService.DeleteFile(tempFilePath);
            }
        }

        private bool RunReportingProgram(ProcessStartInfo startInfo, TestRunResult testRunResult)
        {
            using (var process = new Process { StartInfo = startInfo })
            {
                // Both handlers are attached before Start. The start info must redirect both
                // outputs without shell execute, or BeginOutputReadLine throws. The handlers run
                // on other threads, so Reports is filled from there.
                process.OutputDataReceived += (sender, args) =>
                {
                    // Null data marks the end of the stream.
                    if (args.Data == null) return;
                    _logger.Info(args.Data);
                    if (args.Data.StartsWith(ReportOutput.ReportFileGeneratedMessage, StringComparison.Ordinal))
                    {
                        // Everything after the marker, untrimmed, is taken as the report path.
                        testRunResult.Reports.Add(new ReportOutput { ReportPathAndFileName = args.Data.Substring(ReportOutput.ReportFileGeneratedMessage.Length) });
                    }
                };
                process.ErrorDataReceived += (sender, args) =>
                {
                    if (args.Data != null) _logger.Error(args.Data);
                };

                try
                {
                    process.Start();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    _logger.Error($"The report program could not be started: {ex.Message}");
                    return false;
                }

                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // Without a timeout this also waits until both outputs are read to their end.
                process.WaitForExit();

                // Reports announced before a non-zero exit stay in Reports even though the result
                // is false.
                if (process.ExitCode != 0)
                {
                    _logger.Error($"The report program ended with exit code {process.ExitCode}.");
                }

                return process.ExitCode == 0;
            }
        }
    }
}
