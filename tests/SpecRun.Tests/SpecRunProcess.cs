using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SpecRun.Tests
{
    /// <summary>
    /// Starts the built console runner (SpecRun.dll), or dotnet with other arguments, as its own
    /// process with HOME in a fresh temp folder, and collects what it prints.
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

        /// <summary>
        /// The build configuration of the tests (Debug, Release), which the programs share.
        /// </summary>
        public static string Configuration => new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;

        public static string SpecRunDll => Path.Combine(RepositoryRoot, "TechTalk.SpecRun.ConsoleRunner", "bin", Configuration, "net10.0", "SpecRun.dll");

        public static (int ExitCode, string Output, string Error) Run(string workingDirectory, params string[] args)
        {
            using var home = new TempHome(setProcessEnvironment: false);
            return DotNet(workingDirectory, home.Path, new[] { SpecRunDll }.Concat(args).ToArray());
        }

        /// <summary>
        /// Runs dotnet with the arguments; with a home folder, HOME and the local data folder of the
        /// process point into it.
        /// </summary>
        public static (int ExitCode, string Output, string Error) DotNet(string workingDirectory, string homePath, params string[] args)
        {
            var startInfo = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = workingDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var arg in args)
            {
                startInfo.ArgumentList.Add(arg);
            }

            if (homePath != null)
            {
                startInfo.Environment["HOME"] = homePath;
                startInfo.Environment["XDG_DATA_HOME"] = Path.Combine(homePath, ".local", "share");
            }

            using var process = Process.Start(startInfo);
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output, error.Result);
        }
    }
}
