using System;
using System.IO;

namespace SpecRun.Tests
{
    /// <summary>
    /// Points HOME and the local application data folder at a fresh temp folder for one test, so
    /// nothing touches the real home; the old values come back on dispose.
    /// </summary>
    public sealed class TempHome : IDisposable
    {
        private readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly string _oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public TempHome()
        {
            Path = Directory.CreateTempSubdirectory("specrun-home-").FullName;
            Environment.SetEnvironmentVariable("HOME", Path);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(Path, ".local", "share"));
        }

        public string Path { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldData);
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
