using System;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// The process and machine facts the runner reads, and the process state it changes.
    /// </summary>
    public interface IEnvironment
    {
        bool Is64BitProcess { get; }
        Version Version { get; }
        string DotNetCoreVersion { get; }
        bool IsRunByTfs { get; }
        bool IsRunByTeamCity { get; }
        string ProgramFilesPath { get; }
        string CurrentDirectory { get; set; }
        void SetProcessScopeVariable(string name, string value);
        PlatformID Platform { get; }
    }
}
