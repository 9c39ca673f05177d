namespace TechTalk.SpecRun.Framework.Services
{
    /// <summary>
    /// ProcessStartInfo.Arguments is split by the same rules on Windows and, by .NET and mono, on
    /// the other systems, so one builder serves them all.
    /// </summary>
    public class CommandLineArgumentBuilderFactory : ICommandLineArgumentBuilderFactory
    {
        public ICommandLineArgumentBuilder BuildForCurrentOperatingSystem()
        {
            return new CommandLineArgumentBuilder();
        }
    }
}
