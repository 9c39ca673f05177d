namespace TechTalk.SpecRun.ConsoleRunner.Executors
{
    public interface IProgramExecutor
    {
        /// <summary>
        /// Runs the program for the command line and returns its exit code.
        /// </summary>
        int Run(string[] args);
    }
}
