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

        private readonly bool _setProcessEnvironment;

        public TempHome(bool setProcessEnvironment = true)
        {
            _setProcessEnvironment = setProcessEnvironment;
            Path = Directory.CreateTempSubdirectory("specrun-home-").FullName;
            if (setProcessEnvironment)
            {
                Environment.SetEnvironmentVariable("HOME", Path);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(Path, ".local", "share"));
            }
        }

        public string Path { get; }

        public void Dispose()
        {
            if (_setProcessEnvironment)
            {
                Environment.SetEnvironmentVariable("HOME", _oldHome);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldData);
            }

            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
