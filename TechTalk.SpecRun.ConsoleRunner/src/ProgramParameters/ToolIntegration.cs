namespace TechTalk.SpecRun.ConsoleRunner.ProgramParameters
{
    /// <summary>
    /// The tool that started the runner; it picks the tracer and the profile looked for.
    /// </summary>
    public enum ToolIntegration
    {
        No,
        TeamCity,
        VS2010,
        VS2012,
        VS2013,
        VS2015,
        VS2017
    }

    public static class ToolIntegrationExtensions
    {
        public static bool IsVisualStudioIntegration(this ToolIntegration toolIntegration)
        {
            return toolIntegration >= ToolIntegration.VS2010 && toolIntegration <= ToolIntegration.VS2017;
        }
    }
}
