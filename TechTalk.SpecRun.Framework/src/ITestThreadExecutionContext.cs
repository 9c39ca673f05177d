/*
 * Holds a thread's test instance as an untyped object that can be read and replaced.
 */
namespace TechTalk.SpecRun.Framework
{
    public interface ITestThreadExecutionContext
    {
        object TestInstance { get; set; }
    }
}
