/*
 * Processor architecture choice, with Default as zero followed by x86 and x64.
 */
namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum Platform
    {
        Default = 0,
        x86 = 1,
        x64 = 2
    }
}
