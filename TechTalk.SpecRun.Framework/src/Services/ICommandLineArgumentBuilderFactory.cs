/*
 * Creates a command-line argument builder suited to the operating system the code runs on.
 */
namespace TechTalk.SpecRun.Framework.Services
{
    public interface ICommandLineArgumentBuilderFactory
    {
        ICommandLineArgumentBuilder BuildForCurrentOperatingSystem();
    }
}
