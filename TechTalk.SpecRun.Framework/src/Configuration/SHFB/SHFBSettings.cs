using System;

namespace TechTalk.SpecRun.Framework.Configuration.SHFB
{
    /// <summary>
    /// Any field added here must itself be serializable, or serializing these settings fails.
    /// </summary>
    [Serializable]
    public class SHFBSettings
    {
        public string CompilerOutputFolder { get; set; }
    }
}
