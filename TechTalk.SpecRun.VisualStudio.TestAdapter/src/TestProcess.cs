using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Services.Logging;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Services;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter
{
    /// <summary>
    /// Describes the process vstest runs the adapter in, for the debug log.
    /// </summary>
    public static class TestProcess
    {
        public static void DumpProcessInfo(ILogger logger)
        {
            var process = Process.GetCurrentProcess();
            // The parent may not be found; it is then logged as unknown.
            var parent = new ProcessInfoService().GetParentProcess();
            // Debug level only. Runtime, bitness and folder tell which vstest host ran the
            // adapter.
            logger.Debug($"SpecRun: process {process.ProcessName} ({process.Id}), parent {(parent.IsSome() ? parent.Value.ProcessName : "unknown")}, " +
                         $"{RuntimeInformation.FrameworkDescription}, {(Environment.Is64BitProcess ? "64" : "32")}-bit, folder {Environment.CurrentDirectory}");
        }
    }
}
