using System;
using System.Diagnostics;
using System.IO;

namespace SpecRun.Tests
{
    /// <summary>
    /// Starts the built console runner (SpecRun.dll) as its own process with HOME in a fresh temp
    /// folder, and collects what it prints.
    /// </summary>
    public static class SpecRunProcess
    {
        public static string RepositoryRoot
        {
            get
            {
                var folder = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(folder.FullName, "SpecRun.sln")))
                {
                    folder = folder.Parent;
                }

                return folder.FullName;
            }
        }

        public static string SpecRunDll
        {
            get
            {
                var configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
                return Path.Combine(RepositoryRoot, "007_TechTalkSpecRunConsoleRunner", "bin", configuration, "net10.0", "SpecRun.dll");
            }
        }

        public static (int ExitCode, string Output, string Error) Run(string workingDirectory, params string[] args)
        {
            using var home = new TempHome(setProcessEnvironment: false);
            var startInfo = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            startInfo.ArgumentList.Add(SpecRunDll);
            foreach (var arg in args)
            {
                startInfo.ArgumentList.Add(arg);
            }

            startInfo.Environment["HOME"] = home.Path;
            startInfo.Environment["XDG_DATA_HOME"] = Path.Combine(home.Path, ".local", "share");
            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output, error.Result);
        }
    }
}
