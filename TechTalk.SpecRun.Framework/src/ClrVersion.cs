/*
 * Identifies a CLR or .NET runtime generation by fixed numeric values, with Default as zero.
 */
namespace TechTalk.SpecRun.Framework
{
    public enum ClrVersion
    {
        Default = 0,
        clr20 = 2,
        clr40 = 4,
        netcore21 = 6,
        netcore31 = 9,
        net50 = 10
    }
}
