/*
 * Supplies a processor count; the profile loader uses it to size a "MAX" thread setting.
 */
namespace TechTalk.SpecRun.Framework
{
    public interface IProcessorCount
    {
        int Value { get; }
    }
}
