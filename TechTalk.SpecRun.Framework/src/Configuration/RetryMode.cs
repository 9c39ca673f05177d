/*
 * Retry modes are numbered implicitly, so None is zero and is the default value.
 */
namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum RetryMode
    {
        None,
        Failing,
        All
    }
}
