/*
 * Builds ProcessStartInfo for launching the reporting program from a working directory, base
 * folder and temporary file path, or returns None.
 */
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace TechTalk.SpecRun.Framework.Services
{
    public interface IReportingProgramStartInfoProvider
    {
        FSharpOption<ProcessStartInfo> GetProcessStartInfo(string workingDirectory, 
            string baseFolder, string tempFilePath);
    }
}
