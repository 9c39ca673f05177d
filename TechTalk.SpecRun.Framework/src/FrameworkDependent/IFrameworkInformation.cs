/*
 * Exposes the FrameworkVersion of the running framework as a read-only property.
 */
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    public interface IFrameworkInformation
    {
        FrameworkVersion CurrentFramework { get; }
    }
}
