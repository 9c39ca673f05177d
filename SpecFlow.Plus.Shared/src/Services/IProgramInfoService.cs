using System;

namespace SpecFlow.Plus.Shared.Services
{
    /// <summary>
    /// Version and release metadata for the running program.
    /// </summary>
    public interface IProgramInfoService
    {
        DateTime GetReleaseDate();
        string GetSemanticVersion();
        Version GetAssemblyVersion();
        string GetCopyright();
    }
}
