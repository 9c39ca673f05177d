/*
 * Looks up the reporting executable path for a base folder, returning None when no path results.
 */
using Microsoft.FSharp.Core;

namespace TechTalk.SpecRun.Framework.Services
{
    public interface IReportingExePathProvider
    {
        FSharpOption<string> GetPathToReportingExe(string baseFolder);
    }
}
