using System;
using System.IO;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Runner.Reporting.Models;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services;

namespace SpecFlow.Plus.Runner.Reporting.Writers
{
    /// <summary>
    /// Writes the report file and gives its path; with incrementFilename an existing file stays and
    /// the report goes to the first free "name_N.ext" (N from 1).
    /// </summary>
    public class FileReportWriter : IReportWriter
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly bool _incrementFilename;

        public FileReportWriter(IFileSystemService fileSystemService, bool incrementFilename)
        {
            _fileSystemService = fileSystemService;
            _incrementFilename = incrementFilename;
        }

        public FSharpChoice<string, Error<string>> WriteReport(ReportConfigurationEntry reportConfigurationEntry, string content)
        {
            var filePath = reportConfigurationEntry.OutputFilePath;
            if (_incrementFilename && _fileSystemService.FileExists(filePath))
            {
                // The path is a format pattern here, so its own braces are escaped.
                string Escape(string text) => text.Replace("{", "{{").Replace("}", "}}");
                // Example: C:\out\TestResult.html becomes the pattern C:\out\TestResult_{0}.html;
                // with TestResult_1.html taken, the report goes to TestResult_2.html. A brace in
                // the path, as in C:\{a}\r.html, is doubled so that formatting keeps it.
                var numberedFilePattern = Escape(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath))) +
                                          "_{0}" + Escape(Path.GetExtension(filePath));
                filePath = _fileSystemService.GetFirstAvailableFileName(numberedFilePattern, 1).Value;
            }

            var error = $"The report file '{filePath}' could not be written";
            // Only IOException and UnauthorizedAccessException become an error choice. Any other
            // exception reaches the caller.
            try
            {
                if (!_fileSystemService.ForceWriteStringToFile(filePath.AsFSharpOption(), content.AsFSharpOption()))
                {
                    return $"{error}.".AsErrorChoice<string, string>();
                }

                // The copy reuses the final file name, numbered name included. Its return value
                // does not change the result, but an exception from it makes the whole call an
                // error even though the main file is written.
                if (reportConfigurationEntry.CopyAlsoToBaseFolder)
                {
                    var baseFolderCopy = Path.Combine(reportConfigurationEntry.BaseFolder, Path.GetFileName(filePath));
                    _fileSystemService.ForceWriteStringToFile(baseFolderCopy.AsFSharpOption(), content.AsFSharpOption());
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return $"{error}: {ex.Message}".AsErrorChoice<string, string>();
            }

            return filePath.AsValueChoice<string, string>();
        }
    }
}
