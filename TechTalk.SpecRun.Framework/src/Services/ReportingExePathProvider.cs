/*
 * Resolves where the reporting executable should sit under a base folder, as a path built from
 * fixed folder names. The result is an option so callers can check it before use.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Services;

namespace TechTalk.SpecRun.Framework.Services
{
    public class ReportingExePathProvider : IReportingExePathProvider
    {
        private const string ReportingExeName = "SpecFlow.Plus.Runner.Reporting.exe";
        private readonly IFileSystemService _fileSystemService;

        public ReportingExePathProvider(IFileSystemService fileSystemService)
        {
            _fileSystemService = fileSystemService;
        }

        public FSharpOption<string> GetPathToReportingExe(string baseFolder)
        {
            // Joins the base folder with "SpecFlowPlusRunner", then "net461", then the exe name;
            // any None comes from CombinePaths itself.
            return _fileSystemService.CombinePaths(
                baseFolder,
                "SpecFlowPlusRunner",
                "net461",
                ReportingExeName
            );
        }
    }
}
